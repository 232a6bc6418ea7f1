/*
 * Tells the player a resource is short. ShowTag picks the icon from icons/resource/icon_ followed
 * by the tag, and ShowParam is shown as the amount. OK returns to the previous screen and, for
 * coin or jem, then opens the matching bank screen.
 */
using UnityEngine;
using UnityEngine.UI;

class NotEnoughtWnd : GuiScreen
{
    private Image _icon;
    private Text _value;

    public NotEnoughtWnd()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();

        _icon = this.GetChild<Image>("icon");
        _value = this.GetChild<Text>("txt_val");
    }

    protected override void OnShow()
    {
        base.OnShow();

        _icon.sprite = ResStorage.GetSprite("icons/resource/icon_" + ShowTag);
        _value.text = ShowParam.ToString();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_ok")
        {
            Manager.MoveScreenBack(string.Empty);

            // Any other tag only closes the window.
            if (ShowTag == "coin") 
            {
                Manager.SwitchScreen("bank_coin");
            }
            else if (ShowTag == "jem")
            {
                Manager.SwitchScreen("bank_jem");
            }
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
