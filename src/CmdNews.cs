/// <summary>
/// Asks the server for the news list and hands it to BannersWnd.
/// </summary>
internal class CmdNews : NetGetCommand
{
    public CmdNews()
    {
        Repeat = true;
    }

    protected override string GetUrl()
    {
        return "bp?w=news";
    }

    protected override void OnComplete()
    {
        if (Success)
        {
            BannersWnd.OnServerResponse(Payload["news"]);
        }
        base.OnComplete();
    }
}
