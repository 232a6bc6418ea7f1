/*
 * Pause menu for task runs that works like PauseNode, except that each show also fills the arcade
 * task's progress view. Equip opens the shop, restart passes Restart to GameWnd.OnLoose, and home
 * loads the menu scene. Other buttons go to the base handler before car sounds and music resume.
 */
using UnityEngine;
using UnityEngine.UI;

internal class PauseTaskNode : GuiScreen
{
    private ProgressTaskView _task;
    private GameWnd _game;

    public PauseTaskNode()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();

        _task = this.GetChild<ProgressTaskView>("fon_lock");
    }

    protected override void OnShow()
    {
        base.OnShow();

        _game = (GameWnd)Parent;

        _task.Setup(GameData.UserArcadeTask, true);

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

            // Car sounds are unpaused only after the restart request has reached the game window.
            GameContext.Controller.CarsSoundPause(false);
        }
        else if (btn == "btn_home")
        {
            InterimContext.LoadScene("menu");            
        }
        else
        {
            base.OnBtnClick(btn, action);

            GameContext.Controller.CarsSoundPause(false);
            GameContext.Instance.SwitchMusic(true);
        }
    }

    private void OnRestart()
    {
        this.DelayedHideNode();

        _game.OnLoose(LooseItemType.Restart);
    }
}
