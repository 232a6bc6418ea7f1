/*
 * Lose screen: it logs the loss and changes the music when shown. Restart sets the level up again,
 * and menu goes back to the map.
 */
using UnityEngine;
using UnityEngine.Analytics;

class EndLoseWnd : GuiScreen
{
    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_restart")
        {
            // Restarts with the same level and the player's selected flyer.
            GameContext.Controller.Setup(GameContext.Instance.Level, DataStorage.Flyers[DataStorage.Player.Flyer]);            
            Manager.MoveScreenBack(string.Empty);            
        }
        else if (btn == "btn_menu")
        {
            // Hides itself, then steps back until the current screen is named map.
            Visible = false;
            while (Manager.CurScreen.name != "map") Manager.MoveScreenBack(string.Empty);
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        Analytics.CustomEvent("lose_" + GameData.LevelData.Name);
        GameContext.Instance.SwitchMusic(false);
    }
}
