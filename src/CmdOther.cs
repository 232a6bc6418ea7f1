/*
 * Fetches a list of other games from an address that depends on whether the app runs on iOS, and
 * passes the reply's "games" array to DataStorage when the request succeeds.
 */
using UnityEngine;
using utils;

internal class CmdOther : NetGetCommand
{
    public CmdOther()
    {
        Repeat = true;
    }

    protected override string GetUrl()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "bp?w=other_ios&vid=unknown";
        }
        return "bp?w=other&vid=unknown";
    }

    protected override void OnComplete()
    {
        if (Success)
        {
            JSONArray games = Payload.GetArray("games");
            DataStorage.LoadOtherGames(games);
        }
        // The base completion runs whether or not the request succeeded.
        base.OnComplete();
    }
}
