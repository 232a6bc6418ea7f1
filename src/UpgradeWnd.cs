/*
 * Upgrade screen for one flyer, whose index in DataStorage.Flyers arrives as ShowParam. It drives
 * five fixed UpgradeItem children, item0 to item4. Slot i shows the flyer's i-th upgrade parameter
 * with the player's current level and the maximum. OnUpgrade checks gems, buys that slot, pays,
 * saves, redraws and logs an analytics event.
 */
using UnityEngine;
using System.Linq;

internal class UpgradeWnd : GuiScreen
{
    private readonly UpgradeItem[] _items = new UpgradeItem[5];

    protected override void OnStart()
    {
        base.OnStart();

        for (var i = 0; i < _items.Length; i++) {
            _items[i] = GetChild<UpgradeItem>("item" + i);
            _items[i].OnUpgrade += OnUpgrade;
        }
    }

    private void OnUpgrade(UpgradeItem item)
    {
        if (item.Price > DataStorage.Player.Jems) {
            Manager.SwitchScreen("not_enough jem " + (item.Price - DataStorage.Player.Jems));
            return;
        }

        // The item's position in _items is the upgrade slot, matching the order set in OnStart.
        var idx = System.Array.IndexOf(_items, item);
        var flyer = DataStorage.Bugs[DataStorage.Flyers[ShowParam]];
        // np is the value BuyUpgrade returns, and it is added to the analytics event.
        var np = DataStorage.Player.BuyUpgrade(flyer.id, idx);
        DataStorage.Player.Pay(ResType.Jem, item.Price, ResPlace.Upgrade, flyer.id);
        Saver.DoSave();
        OnShow();
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("upgrade:"+flyer.id+np);
    }

    protected override void OnShow()
    {
        base.OnShow();

        var flyer = DataStorage.Bugs[DataStorage.Flyers[ShowParam]];
        var uf = DataStorage.Player.Bugs.FirstOrDefault(x => x.Id == flyer.id);
        for (var i = 0; i < _items.Length; i++)
            _items[i].Setup("param_" + flyer.ups[i].param, uf != null ? uf.Ups[i] : 0, flyer.ups[i].count);
    }
}
