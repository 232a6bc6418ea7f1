/*
 * Shop screen that browses the flyers in DataStorage.Flyers, lists each one's parameters and lets
 * the player buy it, open its upgrades or pick it. _curFlyer is the browsed index; it starts at -1
 * so the first OnShow takes the player's current flyer. Later shows keep the last browsed one.
 * Every browse, purchase and show ends in ShowParams, which fills a lazily grown pool of ParamItem
 * clones and switches the buttons by ownership.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

internal class ShopWnd : GuiScreen
{
    private Text _name;
    private Text _price;
    private Button _btnUpgrade;
    private Image _btnUpgradeDis;
    private Button _btnBuy;
    private Button _btnTake;

    private ParamItem _sample;

    private readonly List<ParamItem> _pool = new List<ParamItem>();

    /// <summary>
    /// Stays -1 only until the first OnShow. After that it stays within 0 to Flyers.Length - 1
    /// because the arrow handlers check the bounds.
    /// </summary>
    private int _curFlyer = -1;

    protected override void OnStart()
    {
        base.OnStart();

        _name = GetChild<Text>("txt_title");
        _price = GetChild<Text>("txt_price");

        _btnUpgrade = GetChild<Button>("btn_up");
        _btnUpgradeDis = GetChild<Image>("btn_up_disable");
        _btnBuy = GetChild<Button>("btn_buy");
        _btnTake = GetChild<Button>("btn_take");

        _sample = GetChild<ParamItem>("item");
    }

    protected override void OnShow()
    {
        base.OnShow();

        if (_curFlyer < 0)
            _curFlyer = DataStorage.Player.Flyer;
        ShowParams();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_arrow_left") {
            // Already on the first flyer, so the click does nothing.
            if (_curFlyer <= 0)
                return;
            _curFlyer--;
            // Loads the browsed flyer so the preview matches the listed parameters.
            PlayerLoader.Loader.Load(DataStorage.Flyers[_curFlyer]);
            ShowParams();
        } else
        if (btn == "btn_arrow_right") {
            if (_curFlyer >= DataStorage.Flyers.Length - 1)
                return;
            _curFlyer++;
            PlayerLoader.Loader.Load(DataStorage.Flyers[_curFlyer]);
            ShowParams();
        }else
        if (btn == "btn_up") {
            // The flyer index is passed in the screen string. UpgradeWnd reads it as ShowParam.
            Manager.SwitchScreen("upgrade  " + _curFlyer);
        }else
        if (btn == "btn_buy") {
            var param = DataStorage.Bugs[DataStorage.Flyers[_curFlyer]];
            if (DataStorage.Player.Coins < param.price) {
                // Opens the not-enough screen with the missing amount, e.g. price 500 with 320
                // coins passes 180.
                Manager.SwitchScreen("not_enough coin " + (param.price - DataStorage.Player.Coins));
                return;
            }
            DataStorage.Player.BuyBug(param.id);
            Saver.DoSave();
            ShowParams();
        }else
        if (btn == "btn_take") {
            DataStorage.Player.Flyer = _curFlyer;
            Saver.DoSave();
            Manager.MoveScreenBack();
        }else
        {
            // Any other button, such as going back, first reloads the player's selected flyer, so
            // the preview drops a flyer that was browsed but not taken.
            PlayerLoader.Loader.Load(DataStorage.Flyers[DataStorage.Player.Flyer]);
            base.OnBtnClick(btn, action);
        }
    }

    public int CurFlyer { get { return _curFlyer; } }

    private ParamItem GetItem(int idx)
    {
        // Grows the pool by at most one clone per call. This is enough because ShowParams asks for
        // indexes in order starting at 0.
        if (idx >= _pool.Count)
            _pool.Add(_sample.Clone<ParamItem>());

        return _pool[idx];
    }

    private void ShowParams()
    {
        // The sample is made visible before cloning so new clones start visible. It is hidden
        // again after the loop, which keeps it out of the list.
        _sample.Visible = true;

        var param = DataStorage.Bugs[DataStorage.Flyers[_curFlyer]];
        // uf is null when the player does not own this flyer. That choice drives every button
        // below.
        var uf = DataStorage.Player.Bugs.FirstOrDefault(x => x.Id == param.id);

        // name
        _name.text = Lang.Get(param.name);

        var id = 0;
        for (var i = 0; i < param.ups.Count; i++)
        {
            var prm = param.ups[i].param;
            // The handling-type values are scaled by ten before rounding, e.g. 0.74 is shown as 7.
            // The other parameters are only rounded.
            if (prm == "handling" || prm == "rain_handling" || prm == "umbrella_handling")
                GetItem(id++).Setup("param_" + prm, Mathf.RoundToInt(param.GetParamVal(prm)*10), false);
            else
                GetItem(id++).Setup("param_" + prm, Mathf.RoundToInt(param.GetParamVal(prm)), false);
        }

        _sample.Visible = false;
        
        // Owned flyers show upgrade and take. Unowned ones show buy and the price, with the
        // disabled upgrade image in place of the upgrade button.
        _btnUpgrade.gameObject.SetActive(uf != null);
        _btnUpgradeDis.gameObject.SetActive(!_btnUpgrade.gameObject.activeSelf);
        _btnBuy.gameObject.SetActive(uf == null);
        _btnTake.gameObject.SetActive(uf != null);
        _price.gameObject.SetActive(uf == null);
        _price.text = param.price.ToString();
    }

}
