/*
 * Button that reports its LooseItemType through OnLoose. It reports at once, or for ContinueAd
 * only after an ad video finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

internal class LooseItem : ExtMonoBeh
{
    [SerializeField]
    private LooseItemType _type;

    private Text _price;

    public UnityAction<LooseItemType> OnLoose;

    private void Awake()
    {
        this._price = this.GetChild<Text>("txt_price");

        var button = this.GetComponentInChildren<Button>();
        if (button != null)
        {
            button.onClick.AddListener(this.OnClick);
        }
    }

    private void OnClick()
    {
        if (this._type != LooseItemType.ContinueAd)
        {
            this.OnLoose.Invoke(this._type);
        }
        else
        {
            // OnLoose waits for the video callback, while Refresh re-checks right away whether
            // this ad option may show.
            AdsManager.ShowVideo(this.OnVideoFinished);
            this.Refresh();
        }
    }

    private void OnVideoFinished()
    {
        this.OnLoose.Invoke(this._type);
        // Clearing the flag makes a later Refresh hide the ad option.
        GameData.HaveAdvContinue = false;
    }

    public void Refresh()
    {
        if (this._price != null && this._type == LooseItemType.Continue)
        {
            // Each call raises the counter, so the price grows: a counter of 2 with HelmetPrice[0]
            // of 10 gives 2*3*10 = 60.
            GameData.ContinueCounter++;
            this._price.text = (GameData.ContinueCounter * 3 * DataStorage.Params.HelmetPrice[0]).ToString();
        }
        if (this._type == LooseItemType.ContinueAd)
        {
            this.Visible = GameData.HaveAdvContinue && AdsManager.IsVadLoaded;
        }
    }
}
