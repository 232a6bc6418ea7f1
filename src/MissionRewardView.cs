/*
 * Shows what a mission pays out and how far the player has got toward it. The level's Reward
 * string picks one reward group, and the star icons, percentage and done mark come from the
 * player's saved score.
 */
using UnityEngine;
using UnityEngine.UI;

class MissionRewardView : ExtMonoBeh
{
    [SerializeField] GameObject _fly;
    [SerializeField] GameObject _coins;
    [SerializeField] GameObject _jem;
    [SerializeField] GameObject _stars;

    Image _flyIcon;
    Text _coinsVal;
    Text _jemsVal;
    readonly Image[] _starIcons = new Image[3];
    Text _scores;
    Image _picDone;

    public MissionRewardView()
    {
    }

    void Awake()
    { 
        _flyIcon = GetChild<Image>("fly_icon");
        _coinsVal = GetChild<Text>("txt_res_coin_val");
        _jemsVal = GetChild<Text>("txt_res_jem_val");
        for(int i = 0; i < _starIcons.Length; i++)
        {
            _starIcons[i] = GetChild<Image>("star" + i);
        }
        _scores = GetChild<Text>("txt_progress");
        _picDone = GetChild<Image>("pic_done");
    }

    public void Setup(ALevelModel level)
    {
        // A Reward of "fly", "coin" or "jem" shows that group. An empty Reward shows the stars
        // group. Any other string shows none.
        _fly.SetActive(level.Reward == "fly");
        _coins.SetActive(level.Reward == "coin");
        _jem.SetActive(level.Reward == "jem");
        _stars.SetActive(string.IsNullOrEmpty(level.Reward));

        _jemsVal.text = level.RewardVal.ToString();
        _coinsVal.text = level.RewardVal.ToString();

        // Scoring is filled in only when a first star icon is present.
        if (_starIcons[0] != null)
        {
            var scores = DataStorage.Player.GetAScores(level.Name);
            _starIcons[0].enabled = level.Star1 <= scores.Scores;
            _starIcons[1].enabled = level.Star2 <= scores.Scores;
            _starIcons[2].enabled = level.Star3 <= scores.Scores;

            // Integer percent of the third-star score, clamped to 0..100. For example, 450 of 600
            // gives 45000 / 600 = 75 and the text "75%". A score of 900 gives 150, which is
            // clamped to 100.
            int percent = scores.Scores * 100 / level.Star3;
            if(percent < 0) percent = 0;
            if (percent > 100) percent = 100;

            _scores.text = percent + "%";

            _picDone.gameObject.SetActive(level.Star3 <= scores.Scores);
        }
    }
}
