/*
 * Lists the flight parameters of the flyer selected in the parent shop screen. OnShow reads
 * ShopWnd.CurFlyer and writes nine parameter rows from its bug data. The rows are cloned on demand
 * from a template row and reused on later shows.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyerInfoWnd : GuiScreen
{
    private ParamItem _sample;
    private readonly List<ParamItem> _pool = new List<ParamItem>();
    private int _curFlyer;
    private ShopWnd _shop;

    protected override void OnStart()
    {
        base.OnStart();
        _sample = GetChild<ParamItem>("item");
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Parent must be a ShopWnd; the cast throws for any other parent.
        _shop = ((ShopWnd)Parent);
        _curFlyer = _shop.CurFlyer;
        ShowParams();
    }

    /// <summary>
    /// Clones a new row only when idx goes past the pool. The template is made visible during the
    /// clone so that the copy starts visible, then hidden again.
    /// </summary>
    private ParamItem GetItem(int idx)
    {
        if (idx >= _pool.Count)
        {
            _sample.Visible = true;
            _pool.Add(_sample.Clone<ParamItem>());
            _sample.Visible = false;
        }

        return _pool[idx];
    }

    private void ShowParams()
    {
        // The flyer index maps to a key in Flyers, and that key selects the entry in Bugs.
        var data = DataStorage.Bugs[DataStorage.Flyers[_curFlyer]];
        int counter = 0;
        GetItem(counter++).Setup("param_start_speed", Mathf.RoundToInt(data.start_speed));
        GetItem(counter++).Setup("param_max_speed", Mathf.RoundToInt(data.max_speed));
        GetItem(counter++).Setup("param_acc", Mathf.RoundToInt(data.acc));
        GetItem(counter++).Setup("param_acc_break", Mathf.RoundToInt(data.acc_break));
        GetItem(counter++).Setup("param_nitro", Mathf.RoundToInt(data.nitro));
        GetItem(counter++).Setup("param_dodge_score", Mathf.RoundToInt(data.dodge_score));
        // Handling values are scaled by 10 before rounding, so small fractions show as whole
        // numbers. Example: 0.37 becomes 3.7 and is shown as 4.
        GetItem(counter++).Setup("param_handling", Mathf.RoundToInt(data.handling * 10));
        GetItem(counter++).Setup("param_rain_handling", Mathf.RoundToInt(data.rain_handling * 10));
        // The last call uses counter without incrementing it, since no row follows.
        GetItem(counter).Setup("param_umbrella_handling", Mathf.RoundToInt(data.umbrella_handling * 10));
    }
}
