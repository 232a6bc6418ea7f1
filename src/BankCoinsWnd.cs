/*
 * Shows coin reward amounts for the ad-video offer and for three paid packs, reading them from
 * DataStorage.Inapps. When a rewarded video finishes, it grants the ad reward. The ad offer's
 * toggle is refreshed every frame from whether a video is loaded.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

internal class BankCoinsWnd : GuiScreen
{
    /// <summary>
    /// Index 0 holds the ad-video reward, and indices 1 to 3 hold the "coins1" to "coins3"
    /// products.
    /// </summary>
    private readonly Text[] _rewards = new Text[4];
    private Text _rewardOff;
    private ExToggle _adv;

    protected override void OnStart()
    {
        base.OnStart();
        _adv = GetChild<ExToggle>("item0");
        _adv.IsOn = true;

        for (int i = 0; i < _rewards.Length; i++)
        {
            _rewards[i] = GetChild<Text>("txt_coin" + i);
        }

        _adv.IsOn = false;
        _rewardOff = GetChild<Text>("txt_coin0_off");
    }

    protected override void OnShow()
    {
        base.OnShow();
        var inapp = DataStorage.Inapps.FirstOrDefault(x => x.Sku == "adv_coins");
        // Shows +30 when there is no "adv_coins" product, and _rewardOff copies the same text for
        // the offer's unavailable state.
        _rewards[0].text = inapp != null ? "+" + inapp.Value : "+30";
        _rewardOff.text = _rewards[0].text;

        for (int i = 1; i < 4; i++)
        {
            var id = "coins" + i;
            // The sku is built from the loop index, so i = 2 looks up "coins2", which is 28000
            // coins in LoadInappProducts.
            int val = DataStorage.Inapps.Find(x => x.Sku == id).Value;
            _rewards[i].text = "+" + val;
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_back")
        {
            Manager.MoveScreenBack(string.Empty);
        }
        else if (btn == "btn_buy0")
        {
            AdsManager.ShowVideo(OnGainVideoReward);
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    private void OnGainVideoReward()
    {
        var inapp = DataStorage.Inapps.FirstOrDefault(x => x.Sku == "adv_coins");
        // With the current catalog the "adv_coins" entry gives 50 coins; 30 is used only when that
        // entry is absent.
        int value = inapp != null ? inapp.Value : 30;
        DataStorage.Player.GainReward(ResType.Coin, value, ResPlace.Ads);

        // Saves at once so the granted coins persist.
        Saver.DoSave();
    }

    private void Update()
    {
        // Polled every frame so the offer turns on as soon as a video is loaded.
        _adv.IsOn = AdsManager.IsVadLoaded;
    }
}
