/*
 * Credits a finished arcade mission's one-time reward and records it. On show it shows either the
 * coin or the jem node with the amount, adds that amount to the player, marks the mission's scores
 * as rewarded and saves. The next button returns to the mission list in the menu scene.
 */
using UnityEngine.UI;

class ALevelRewardWnd : GuiScreen
{
    private Text _jemReward;
    private Text _coinReward;

    protected override void OnStart()
    {
        base.OnStart();

        _jemReward = GetChild<Text>("txt_reward_jem");
        _coinReward = GetChild<Text>("txt_reward_coin");
    }

    protected override void OnShow()
    {
        base.OnShow();

        HideNodes();
        // Any Reward other than "coin", including an empty one, takes the jem branch.
        if (GameData.ArcadeMission.Reward == "coin")
        {
            ShowNode("coin");
            _coinReward.text = "+" + GameData.ArcadeMission.RewardVal;
            DataStorage.Player.GainReward(ResType.Coin, GameData.ArcadeMission.RewardVal, ResPlace.Stars);
        }
        else
        {
            ShowNode("jem");
            _jemReward.text = "+" + GameData.ArcadeMission.RewardVal;
            DataStorage.Player.GainReward(ResType.Jem, GameData.ArcadeMission.RewardVal, ResPlace.Stars);
        }

        // Setting Rewarded before the save stops the win screen's restart button from routing here
        // again for this mission.
        DataStorage.Player.GetAScores(GameData.ArcadeMission.Name).Rewarded = true;
        Saver.DoSave();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        switch (btn)
        {
            case "btn_next":
                MenuContext.ReturnScreen = "missions";
                InterimContext.LoadScene("menu");
                break;

            default:
                base.OnBtnClick(btn, action);
                break;
        }
    }
}
