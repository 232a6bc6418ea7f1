/*
 * End panel for task runs that shows the arcade task's progress and three LooseItem choices. Every
 * choice hides this node and the end popup and hands the choice to the game window. The exception
 * is a continue the player cannot afford, which opens the not-enough-coins screen with the
 * shortfall.
 */
using UnityEngine;
using UnityEngine.UI;

internal class NodeEndTask : GuiScreen
{
    private ProgressTaskView _task;
    private GameWnd _game;
    private EndPopup _end;

    private readonly LooseItem[] _looseItems = new LooseItem[3];
    
    public NodeEndTask()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();

        _task = this.GetChild<ProgressTaskView>("fon_lock");

        for (int i = 0; i < _looseItems.Length; ++i)
        {
            _looseItems[i] = this.GetChild<LooseItem>("item" + i);
            _looseItems[i].OnLoose += this.OnLoose;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        _end = Parent as EndPopup;
        _game = _end.Parent as GameWnd;

        _task.Setup(GameData.UserArcadeTask, true);

        foreach (LooseItem item in _looseItems)
        {
            item.Refresh();
        }
    }

    /// <summary>
    /// Unlike NodeEnd, Restart is not handled here; it goes to GameWnd.OnLoose like every other
    /// choice.
    /// </summary>
    private void OnLoose(LooseItemType type)
    {
        if (type == LooseItemType.Continues)
        {
            // Same price rule as NodeEnd: ContinueCounter × 3 × HelmetPrice[0].
            if(DataStorage.Player.Coins < GameData.ContinueCounter * 3 * DataStorage.Params.HelmetPrice[0])
            {
                Manager.SwitchScreen("not_enough coin " + (GameData.ContinueCounter * 3 * DataStorage.Params.HelmetPrice[0] - DataStorage.Player.Coins));
            }
            else
            {
                this.DelayedHideNode();
                _end.DelayedHideNode();
                _game.OnLoose(type);
            }
        }
        else
        {
            this.DelayedHideNode();
            _end.DelayedHideNode();
            _game.OnLoose(type);
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_menu")
        {
            // Sets the menu's ReturnScreen to task before loading the menu scene. Unlike NodeEnd,
            // no coins are banked or saved on this path.
            MenuContext.ReturnScreen = "task";
            InterimContext.LoadScene("menu");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
