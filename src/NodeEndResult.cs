/*
 * End result view that fills the score, coin and reward texts on show, credits the collected coins
 * to the player, clears them and hides the banner. Its buttons restart through the grandparent
 * game window, go to the menu, move to the next level, share the screen, or play a rewarded video
 * whose callback grants the block reward.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

class NodeEndResult : GuiScreen
{
    private Text _score;
    private Text _coins;
    private Text _reward;
    private Button _btnReward;
    private int _taked;

    public NodeEndResult()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
        _score = GetChild<Text>("txt_scores_val");
        _coins = GetChild<Text>("txt_coin_val");
        _reward = GetChild<Text>("txt_reward");
        _btnReward = GetChild<Button>("btn_reward");
    }

    protected override void OnShow()
    {
        base.OnShow();
        _score.text = GameData.Scores.ToString();
        _coins.text = GameData.TakedCoins.ToString();
        // Kept before TakedCoins is zeroed below, so the video callback can show the combined coin
        // total.
        _taked = GameData.TakedCoins;
        _btnReward.gameObject.SetActive(AdsManager.IsVadLoaded);
        var arc = GameContext.Controller as ArcadeController;
        if (arc != null)
            _reward.text = Helper.Signed(Mathf.Min(arc.Blocks, 1000));
        else
            _reward.text = "0";
        DataStorage.Player.GainReward(ResType.Coin, GameData.TakedCoins, GameData.IsSurvive ? ResPlace.SurviveEnd : ResPlace.ArcadeEnd);
        // Zeroed after crediting, so a later show credits nothing more from this field.
        GameData.TakedCoins = 0;
        Saver.DoSave();

        AdsManager.HideBanner();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_restart")
        {
            DelayedHideNode();
            Parent.DelayedHideNode();
            (Parent.Parent as GameWnd).OnLoose(LooseItemType.Restart);
            if (!DataStorage.Player.OffAdv)
                AdsManager.ShowBanner();
        }
        else if (btn == "btn_close" || btn == "btn_home")
            InterimContext.LoadScene("menu");
        else if (btn == "btn_next")
        {
            InterimContext.LoadScene("menu");
            // Advance only while a next level is in the set, so the set's last level stays the last.
            if (GameData.Level + 1 < LevelStorage.Sets[GameData.Set].Levels.Count)
            {
                GameData.Level++;
                InterimContext.LoadScene("runner");
            }
        }
        else if (btn == "btn_share")
            Helper.ShareScreen(string.Empty);
        else if (btn == "btn_reward")
        {
            // Hidden before the video starts, so the reward can be requested only once per show.
            _btnReward.gameObject.SetActive(false);
            AdsManager.ShowVideo(OnGainVideoReward);
        }
        else
            base.OnBtnClick(btn, action);
    }

    private void OnGainVideoReward()
    {
        var arc = GameContext.Controller as ArcadeController;
        var bl = arc != null ? Mathf.Min(arc.Blocks, 1000) : 0;
        // Run coins plus the capped block reward, e.g. 30 coins and 1200 blocks give 1030.
        _coins.text = (bl + _taked).ToString();
        DataStorage.Player.GainReward(ResType.Coin, bl, ResPlace.EndAds);
        Saver.DoSave();
    }
}
