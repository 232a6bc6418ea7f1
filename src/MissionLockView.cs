/*
 * Shows a locked mission card in the same layout as the current-mission card. It shows the level
 * name, a ribbon, the star requirement and the reward. The lock image is shown exactly when the
 * star requirement is not shown.
 */
using UnityEngine;
using UnityEngine.UI;

class MissionLockView : ExtMonoBeh
{
    [SerializeField] GameObject _required;
    Image _rewardRibbon;
    Image _numberRibbon;
    Text _number;
    Text _requireStars;
    Image _lock;

    MissionRewardView _reward;

    public MissionLockView()
    {
    }

    void Awake()
    {
        _rewardRibbon = GetChild<Image>("reward");
        _numberRibbon = GetChild<Image>("number");

        _number = GetChild<Text>("txt_number");

        _reward = GetChild<MissionRewardView>("reward");

        _requireStars = GetChild<Text>("txt_stars_val");

        _lock = GetChild<Image>("lock");
    }

    public void Setup(ALevelModel level)
    {
        _rewardRibbon.gameObject.SetActive(!string.IsNullOrEmpty(level.Reward));
        _numberRibbon.gameObject.SetActive(string.IsNullOrEmpty(level.Reward));

        _number.text = level.Name;

        // The requirement shows only when ReqStars is positive and above the player's ALevelStars.
        // For example, 12 required against 15 owned hides it and shows the lock.
        _required.SetActive(level.ReqStars > 0 && level.ReqStars > DataStorage.Player.ALevelStars);
        _requireStars.text = level.ReqStars.ToString();

        _lock.gameObject.SetActive(!_required.activeSelf);

        _reward.Setup(level);
    }
}
