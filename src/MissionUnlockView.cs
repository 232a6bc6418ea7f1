/*
 * Shows an unlocked mission card. It has the level name and either a reward ribbon or a number
 * ribbon, with no star requirement. The reward area is filled in by the nested MissionRewardView.
 */
using UnityEngine;
using UnityEngine.UI;

class MissionUnlockView : ExtMonoBeh
{
    Image _rewardRibbon;
    Image _numberRibbon;
    Text _number;

    MissionRewardView _reward;

    public MissionUnlockView()
    {
    }

    void Awake()
    {
        _rewardRibbon = GetChild<Image>("reward");
        _numberRibbon = GetChild<Image>("number");

        _number = GetChild<Text>("txt_number");

        _reward = GetChild<MissionRewardView>("reward");
    }

    public void Setup(ALevelModel level)
    {
        _rewardRibbon.gameObject.SetActive(!string.IsNullOrEmpty(level.Reward));
        _numberRibbon.gameObject.SetActive(string.IsNullOrEmpty(level.Reward));

        _number.text = level.Name;

        _reward.Setup(level);
    }
}
