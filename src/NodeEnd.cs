/*
 * Loss panel inside the end popup that offers three LooseItem choices. Restart shows the popup's
 * result. Any other choice hides this node and the popup and passes the choice to the game window,
 * except a continue the player cannot afford, which opens the not-enough-coins screen with the
 * shortfall.
 */
using UnityEngine;
using UnityEngine.UI;


internal class NodeEnd : GuiScreen
{
    private GameWnd _game;
    private EndPopup _end;

    private readonly LooseItem[] _looseItems = new LooseItem[3];
    
    public NodeEnd()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();

        for (int i = 0; i < _looseItems.Length; ++i)
        {
            _looseItems[i] = this.GetChild<LooseItem>("item" + i);
            _looseItems[i].OnLoose += this.OnLoose;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        // The parent links are read on each show: this node sits in an EndPopup, which itself sits
        // in a GameWnd.
        _end = Parent as EndPopup;
        _game = _end.Parent as GameWnd;
        
        this.HideNodes();

        foreach (LooseItem item in _looseItems)
        {
            item.Refresh();
        }
    }

    private void OnLoose(LooseItemType type)
    {
        if (type == LooseItemType.Restart)
        {
            _end.ShowResult();
        }
        else
        {
            // A continue costs ContinueCounter × 3 × HelmetPrice[0]. For example, counter 2 and
            // price 10 need 60 coins, and with 45 coins the shortfall passed on is 15.
            if (type == LooseItemType.Continues && DataStorage.Player.Coins < GameData.ContinueCounter * 3 * DataStorage.Params.HelmetPrice[0])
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
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_menu") 
        {
            // Going to the menu banks the coins taken in the run, zeroes that counter and saves
            // before loading the menu scene.
            DataStorage.Player.GainReward(ResType.Coin, GameData.TakedCoins, GameData.IsSurvive ? ResPlace.SurviveEnd : ResPlace.RaceEnd);

            GameData.TakedCoins = 0;

            Saver.DoSave();

            InterimContext.LoadScene("menu");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
