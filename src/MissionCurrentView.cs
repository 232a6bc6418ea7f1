/*
 * Shows the currently playable mission card. It shows the level name, a reward ribbon or a number
 * ribbon, and a star requirement that hides the play button until the player's star total meets
 * it. The reward area is filled in by the nested MissionRewardView.
 */
using UnityEngine;
using UnityEngine.UI;

class MissionCurrentView : ExtMonoBeh
{
    [SerializeField] GameObject _required;
    Image _rewardRibbon;
    Image _numberRibbon;
    Text _number;
    Text _requireStars;

    Button _btnPlay;

    MissionRewardView _reward;

    public MissionCurrentView()
    { 
    }

    void Awake()
    {
        _rewardRibbon = GetChild<Image>("reward");
        _numberRibbon = GetChild<Image>("number");

        _number = GetChild<Text>("txt_number");

        _reward = GetChild<MissionRewardView>("reward");

        _requireStars = GetChild<Text>("txt_stars_val");

        _btnPlay = GetChild<Button>("btn_play");
    }

    public void Setup(ALevelModel level)
    {
        // One ribbon is shown and the other hidden: a level with an empty Reward gets the number
        // ribbon.
        _rewardRibbon.gameObject.SetActive(!string.IsNullOrEmpty(level.Reward));
        _numberRibbon.gameObject.SetActive(string.IsNullOrEmpty(level.Reward));

        _number.text = level.Name;

        // Example: ReqStars 10 with 7 player stars shows the requirement, and CanPlay becomes
        // false. ReqStars 0 never shows it.
        _required.SetActive(level.ReqStars > 0 && level.ReqStars > DataStorage.Player.ALevelStars);
        _requireStars.text = level.ReqStars.ToString();

        _btnPlay.gameObject.SetActive(CanPlay);

        _reward.Setup(level);
    }

    /// <summary>
    /// This reads the requirement object's active state, so it is meaningful only after Setup.
    /// </summary>
    public bool CanPlay { get { return !_required.activeSelf; } }
}
