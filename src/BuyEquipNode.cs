/*
 * Game-window child screen whose buy and use clicks go only to the base handler, while every other
 * click also closes the buy view and unpauses car sounds.
 */
using UnityEngine;
using UnityEngine.UI;

class BuyEquipNode : GuiScreen
{
    private GameWnd _game;

    public BuyEquipNode()
    {
    }
    protected override void OnShow()
    {
        base.OnShow();
        _game = Parent as GameWnd;
    }


    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_buy" || btn == "btn_use")
            base.OnBtnClick(btn, action);
        else
        {
            base.OnBtnClick(btn, action);
            _game.OnCloseBuy();
            GameContext.Controller.CarsSoundPause(false);
        }
    }
}
