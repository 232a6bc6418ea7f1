/*
 * Pays out a finished task as soon as the screen is shown and puts that task slot on a cooldown.
 * ShowTag chooses the list: "arcade" uses ArcadeTasks, and any other tag uses the classic Tasks.
 * ShowParam is the index into that list.
 */
using UnityEngine.UI;

internal class TaskRewardWnd : GuiScreen
{
    private Text _reward;

    protected override void OnStart()
    {
        base.OnStart();

        _reward = GetChild<Text>("txt_reward_jem");
    }

    protected override void OnShow()
    {
        base.OnShow();

        var reward = 0;
        if (ShowTag == "arcade") {
            var task = DataStorage.Player.ArcadeTasks[ShowParam];
            // The reward is read before the task is reset, since the reset replaces the task
            // model.
            reward = task.Task.Reward;
            // The slot reopens 14400 TimeStamp units later, which is four hours if the stamp
            // counts seconds.
            task.Timer = Helper.TimeStamp + 60*60*4;
            task.Task = new ArcadeTaskModel {Type = ArcadeTaskType.None};
            task.IsComplete = false;
            // Only arcade payouts raise TaskCounter.
            DataStorage.Player.TaskCounter++;
        } else
        {
            var task = DataStorage.Player.Tasks[ShowParam];
            reward = task.Reward;
            task.Timer = Helper.TimeStamp + 60 * 60 * 4;
            task.Type = TaskType.None;
        }

        DataStorage.Player.GainReward(ResType.Jem, reward, ResPlace.Task);
        Saver.DoSave();

        _reward.text = "+" + reward;
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_next") {
            // Inside the menu scene the screen just steps back. Opened from another scene, it
            // loads the menu instead.
            if (gameObject.scene.name == "menu") {
                DelayedMoveBack();
            } else {
                InterimContext.LoadScene("menu");
            }
        } else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
