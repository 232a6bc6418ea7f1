internal class LooseItem : ExtMonoBeh
{
    [UnityEngine.SerializeField]
    private LooseItemType _type;

    private UnityEngine.UI.Text _price;

    /// <summary>
    /// OnLoose has no default, so it must be assigned before a click.
    /// </summary>
    public UnityEngine.Events.UnityAction<LooseItemType> OnLoose;

    private void Awake()
    {
        this._price = this.GetChild<UnityEngine.UI.Text>("txt_price");

        var button = this.GetComponentInChildren<UnityEngine.UI.Button>();
        if (button != null)
        {
            button.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        }
        return;
    }

    private void OnClick()
    {
        if (this._type != LooseItemType.ContinueAd)
        {
            this.OnLoose.Invoke(this._type);
        }
        else
        {
            // For the ad option, OnLoose fires only from the video callback.
            AdsManager.ShowVideo(new UnityEngine.Events.UnityAction(this.OnVideoFinished));
            // Refresh here hides the ad option again when the ad flag or loaded ad is gone.
            this.Refresh();
        }
        return;
    }

    private void OnVideoFinished()
    {
        this.OnLoose.Invoke(this._type);
        // Clearing the flag leaves ad continuation unavailable until it is set again.
        GameData.HaveAdvContinue = false;
        return;
    }

    public void Refresh()
    {
        if (this._price != null && this._type == LooseItemType.Continue)
        {
            // Each Refresh raises the price. With counter 2 and helmet price 50, the price is 300.
            GameData.ContinueCounter++;
            this._price.text = (GameData.ContinueCounter * 3 * DataStorage.Params.HelmetPrice[0]).ToString();
        }
        if (this._type == LooseItemType.ContinueAd)
        {
            this.Visible = GameData.HaveAdvContinue != false && AdsManager.IsVadLoaded != false;
        }
        return;
    }
}
