
/*
 * Pause menu inside the game window. Equip opens the shop and hides the node, restart passes
 * Restart to GameWnd.OnLoose, and home loads the menu scene. Any other button goes to the base
 * handler and then turns music and car sounds back on.
 */
using UnityEngine;
using UnityEngine.UI;

internal class PauseNode : GuiScreen
{
    private GameWnd _game;

    public PauseNode()
    {
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Uses a cast rather than as, so a parent that is not a GameWnd throws here on show.
        _game = (GameWnd)Parent;
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_equip")
        {
            _game.ShowShop();
            this.Visible = false;
        }
        else if (btn == "btn_restart")
        {
            this.OnRestart();

            GameContext.Controller.CarsSoundPause(false);
        }
        else if (btn == "btn_home")
        {
            InterimContext.LoadScene("menu");
        }
        else
        {
            base.OnBtnClick(btn, action);

            GameContext.Instance.SwitchMusic(true);

            GameContext.Controller.CarsSoundPause(false);
        }
    }

    private void OnRestart()
    {
        this.DelayedHideNode();

        _game.OnLoose(LooseItemType.Restart);
    }
}
