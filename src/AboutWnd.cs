/*
 * Shows an about screen that lists other games from DataStorage.OtherGames, using a pool of item
 * views cloned from a template child. The mail, page and web buttons go to email or external
 * pages, and any other click goes to the base screen.
 */
using System.Collections.Generic;
using UnityEngine;

internal class AboutWnd : GuiScreen
{
    private OtherGameItem _sample;
    private readonly List<OtherGameItem> _other = new List<OtherGameItem>();

    protected override void OnStart()
    {
        base.OnStart();
        // The "item" child is the template that Helper.ResizePool clones to grow the _other list.
        _sample = GetChild<OtherGameItem>("item");
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Resizing on every show keeps the number of item views equal to the number of games,
        // since remote settings can replace the game list at any time.
        Helper.ResizePool(_other, _sample, DataStorage.OtherGames.Count);
        for (int i = 0; i < DataStorage.OtherGames.Count; i++)
        {
            _other[i].Setup(DataStorage.OtherGames[i]);
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_mail")
        {
            Helper.SendEmail("contact@solmerex.example", Application.productName, string.Empty);
        }
        else if (btn == "btn_fb")
        {
            Application.OpenURL("https://www.facebook.com/solmerex-page-000000000000000/");
        }
        else if (btn == "btn_www")
        {
            Application.OpenURL("http://solmerex.example");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
