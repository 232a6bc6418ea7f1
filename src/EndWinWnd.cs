/*
 * Win screen shown after a level is finished. On show it fills in the score, the best score, the
 * achievement, and the star bars. It also pays out the coins picked up plus a one-time bonus for
 * each star threshold reached for the first time, then saves. Its buttons restart the level,
 * return to the menu, load the next level in the set, share a screenshot, or play a rewarded
 * video. Update shows the video button again once a video is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using GameAnalyticsSDK;

public class EndWinWnd : GuiScreen {

    GameObject _btnAdv;
    GameObject _btnNext;
    Text _topScore;
    Text _score;
    Text _coins;
    Text _advCoins;
    Text _achievVal;
    Image _achievIcon;
    Text _ribbon;
    /// <summary>
    /// Holds the achievement icon's original material, so that it can be put back after being
    /// cleared for a completed level.
    /// </summary>
    Material _grayscale;

    /// <summary>
    /// Index 0..2 matches the Star1..Star3 thresholds of the level data.
    /// </summary>
    readonly Image[] _stars = new Image[3];
    readonly Image[] _topStars = new Image[3];

    protected override void OnStart()
    {
        base.OnStart();
        _topScore = GetChild<Text>("txt_best_val");
        _score = GetChild<Text>("txt_scores_val");
        _coins = GetChild<Text>("txt_reward_val");
        _btnAdv = GetChild<Button>("btn_adv").gameObject;
        _btnNext = GetChild<Button>("btn_next").gameObject;
        _advCoins = GetChild<Text>("txt_coin_adv");
        _achievVal = GetChild<Text>("txt_achiv_val");
        _achievIcon = GetChild<Image>("icon_achiv"); 
        _ribbon = GetChild<Text>("txt_ribbon");
        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i] = GetChild<Image>("star" + i);
            _topStars[i] = GetChild<Image>("best_star" + i);
        }

        var shareBtn = GetChild<Button>("btn_share");
        // Sharing is offered only on Android; on other platforms the button stays hidden.
        shareBtn.gameObject.SetActive(Application.platform == RuntimePlatform.Android);
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_restart")
        {
            // Sets up the same level again with the currently selected flyer, then goes back to
            // the previous screen.
            GameContext.Controller.Setup(GameContext.Instance.Level, DataStorage.Flyers[DataStorage.Player.Flyer]);
            Manager.MoveScreenBack(string.Empty);
        }
        else if (btn == "btn_close")
        {
            InterimContext.LoadScene("menu");
        }
        else if (btn == "btn_next")
        {
            InterimContext.LoadScene("menu");
            // The level advances while a next level is in the set. Otherwise only the menu is loaded.
            if (GameData.Level + 1 < LevelStorage.Sets[GameData.Set].Levels.Count)
            {
                GameData.Level++;
                InterimContext.LoadScene("runner");
            }
        }
        else if (btn == "btn_adv")
        {
            AdsManager.ShowVideo(OnGainVideoReward);
            // Hides the button's parent container once the video is requested. The reward comes
            // later through OnGainVideoReward.
            _btnAdv.transform.parent.gameObject.SetActive(false);
        }
        else if (btn == "btn_share")
        {
            Helper.ShareScreen(string.Empty);
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    void OnGainVideoReward()
    {
        // Five coins, the same amount that OnShow writes into the "+5" label.
        DataStorage.Player.GainReward(ResType.Coin, 5, ResPlace.Ads);
        Saver.DoSave();
    }

    void Update()
    {
        // activeSelf checks only the button's own flag, so hiding its parent on click does not
        // change it. The button turns on once AdsManager reports a loaded video.
        if (_btnAdv != null && !_btnAdv.activeSelf)
        {
            _btnAdv.SetActive(AdsManager.IsVadLoaded);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        var data = GameData.LevelData;
        // Without level data, no results are shown and the next button is hidden.
        if (data != null)
        {
            Analytics.CustomEvent("win_" + data.Name);
            GameContext.Instance.SwitchMusic(false);
            _ribbon.text = string.Format(Lang.Get("txt_win"), Lang.Get(GameData.SetData.Name), GameData.Level + 1);
            var levelScores = DataStorage.Player.GetScores(data.Name);
            _achievIcon.sprite = ResStorage.GetSprite("icons/achievs/" + data.Achiev);
            _achievVal.text = Mathf.RoundToInt(levelScores.Achiev) + "/" + data.AchievVal;
            // The icon's material is cached only the first time. Later shows may have set it to
            // null, and that null must not be cached.
            if (_grayscale == null)
            {
                _grayscale = _achievIcon.material;
            }

            var complete = levelScores.IsComplete;
            _achievIcon.material = complete ? null : _grayscale;
            _score.text = GameData.Scores.ToString();
            _topScore.text = DataStorage.Player.GetScores(data.Name).ToString();

            if (_advCoins != null)
            {
                _advCoins.text = "+5";
            }

            var scores = GameData.Scores;
            // Each bar fills across its own score band. Example: Star1=100, Star2=200, Star3=300
            // and 150 scores gives star 0 fill 1.5, star 1 fill 0.5, and star 2 disabled. Unity's
            // Image clamps fillAmount to the range 0..1.
            _stars[0].enabled = scores > 0;
            _stars[0].fillAmount = (float)scores / data.Star1;
            _stars[1].enabled = scores > 0 && scores >= data.Star1;
            _stars[1].fillAmount = (float)(scores - data.Star1) / (data.Star2 - data.Star1);
            _stars[2].enabled = scores > 0 && scores >= data.Star2;
            _stars[2].fillAmount = (float)(scores - data.Star2) / (data.Star3 - data.Star2);
                
            GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, data.Name, scores);
                
            // Starts from the coins picked up in the race. Each star bonus is added only once per
            // level, guarded by the saved Rewarded flags. Example: 250 scores, where star 0 was
            // already rewarded, adds only StarReward[1].
            int coins = GameData.TakedCoins;
            if (scores >= data.Star1 && !levelScores.Rewarded[0])
            {
                levelScores.Rewarded[0] = true;
                coins += DataStorage.Params.StarReward[0];
            }

            if (scores >= data.Star2 && !levelScores.Rewarded[1])
            {
                levelScores.Rewarded[1] = true;
                coins += DataStorage.Params.StarReward[1];
            }

            if (scores >= data.Star3 && !levelScores.Rewarded[2])
            {
                levelScores.Rewarded[2] = true;
                coins += DataStorage.Params.StarReward[2];
            }

            _coins.text = coins.ToString();
            // The payout is split by source: race pickups go under Race, and the star bonus (the
            // total minus the pickups) goes under Stars. TakedCoins is then zeroed, so a later
            // show cannot pay it twice.
            DataStorage.Player.GainReward(ResType.Coin, GameData.TakedCoins, ResPlace.Race);
            DataStorage.Player.GainReward(ResType.Coin, coins - GameData.TakedCoins, ResPlace.Stars);
            GameData.TakedCoins = 0;
            Saver.DoSave();

            // The best-result stars use the saved level scores. A star whose bonus was ever paid
            // is drawn full, whatever the stored score.
            scores = levelScores.Scores;
            _topStars[0].enabled = scores > 0;
            _topStars[0].fillAmount = levelScores.Rewarded[0] ? 1 : (float)scores / data.Star1;
            _topStars[1].enabled = levelScores.Rewarded[1] || scores > 0 && scores >= data.Star1;
            _topStars[1].fillAmount = levelScores.Rewarded[1] ? 1 : (float)(scores - data.Star1) / (data.Star2 - data.Star1);
            _topStars[2].enabled = levelScores.Rewarded[2] || scores > 0 && scores >= data.Star2;
            _topStars[2].fillAmount = levelScores.Rewarded[2] ? 1 : (float)(scores - data.Star2) / (data.Star3 - data.Star2);
            // Next is offered only while a later level exists in the current set, the same check
            // the btn_next click makes.
            _btnNext.SetActive(GameData.Level + 1 < LevelStorage.Sets[GameData.Set].Levels.Count);
        }
        else
        {
            _btnNext.SetActive(false);
        }
    }
}
