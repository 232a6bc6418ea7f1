/*
 * Shows the result of a won arcade mission. On show it credits the coins taken in the race, stores
 * the star count against the mission, lights each star whose threshold is met, saves and logs an
 * analytics design event. Restart leads to the reward screen while the mission's reward is
 * unclaimed, otherwise back to the mission list. The reward button plays a video ad that pays 30
 * coins.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

class ALevelWinWnd : GuiScreen
{
    private readonly Image[] _star = new Image[3];
    private GameObject _btnAdv;

    protected override void OnStart()
    {
        base.OnStart();

        for (int i = 0; i < _star.Length; i++)
        {
            _star[i] = GetChild<Image>("star" + i);
        }
        _btnAdv = GetChild<Button>("btn_reward").gameObject;
        GetChild<Button>("btn_share").gameObject.SetActive(Application.platform == RuntimePlatform.Android);
    }

    protected override void OnShow()
    {
        base.OnShow();

        DataStorage.Player.GainReward(ResType.Coin, GameData.TakedCoins, ResPlace.Race);

        // A win counts as at least one star, so zero becomes one before it is stored and compared.
        if (GameData.TakedStars == 0)
        {
            GameData.TakedStars = 1;
        }

        DataStorage.Player.SaveAScores(GameData.ArcadeMission.Name, GameData.TakedStars);

        // Example: with thresholds 1, 3 and 5 and three stars taken, the first two icons are lit.
        _star[0].enabled = GameData.ArcadeMission.Star1 <= GameData.TakedStars;
        _star[1].enabled = GameData.ArcadeMission.Star2 <= GameData.TakedStars;
        _star[2].enabled = GameData.ArcadeMission.Star3 <= GameData.TakedStars;

        Saver.DoSave();

        GameAnalytics.NewDesignEvent("mission:" + GameData.ArcadeMission.Name, GameData.TakedStars);

        AdsManager.HideBanner();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_home")
        {
            MenuContext.ReturnScreen = "missions";
            InterimContext.LoadScene("menu");
        }
        else if (btn == "btn_restart")
        {
            if (!string.IsNullOrEmpty(GameData.ArcadeMission.Reward) &&
                !DataStorage.Player.GetAScores(GameData.ArcadeMission.Name).Rewarded)
            {
                SwitchScreen("mission_reward");
            }
            else
            {
                MenuContext.ReturnScreen = "missions";
                InterimContext.LoadScene("menu");
            }
        }
        else if (btn == "btn_reward")
        {
            AdsManager.ShowVideo(OnGainVideoReward);
            // Hidden as soon as the video is requested, whether or not it completes, so it cannot
            // be pressed again on this screen.
            _btnAdv.SetActive(false);
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    private void OnGainVideoReward()
    {
        DataStorage.Player.GainReward(ResType.Coin, 30, ResPlace.Ads);
        Saver.DoSave();
    }
}
