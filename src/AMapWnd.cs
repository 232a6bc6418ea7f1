/*
 * Fills the arcade map summary on show: completed tasks, the share of missions cleared in order,
 * and the best arcade score when that label exists. The arcade button starts free play with no
 * task or mission selected.
 */
using UnityEngine;
using UnityEngine.UI;

class AMapWnd : GuiScreen
{
    private Text _taskCount;
    private Text _bestScore;
    private Text _missionProgress;

    protected override void OnStart()
    {
        base.OnStart();

        _taskCount = GetChild<Text>("txt_task_col");
        _bestScore = GetChild<Text>("txt_best_score");
        _missionProgress = GetChild<Text>("txt_progress");
    }

    protected override void OnShow()
    {
        base.OnShow();

        DataStorage.Player.UpdateALevelStarsVal();
        int count = 0;
        // A task counts as done differently per mode. In survive mode it is done when its progress
        // reaches its value. Otherwise an arcade task is done when its timer is zero.
        if (DataLoader.IsSurvive)
        {
            for (int i = 0; i < DataStorage.Player.Tasks.Count; i++)
            {
                if (DataStorage.Player.Tasks[i].Progress >= DataStorage.Player.Tasks[i].Value)
                {
                    count++;
                }
            }
        }
        else
        {
            for (int i = 0; i < DataStorage.Player.ArcadeTasks.Count; i++)
            {
                if (DataStorage.Player.ArcadeTasks[i].Timer == 0)
                {
                    count++;
                }
            }
        }

        _taskCount.text = count.ToString();

        count = 0;
        // Counting stops at the first mission without a positive score, so only the unbroken run
        // from the start counts. Example: 3 of 12 cleared gives 25%.
        for (int i = 0; i < ALevelStorage.Levels.Count; i++)
        {
            if (DataStorage.Player.GetAScores(ALevelStorage.Levels[i].Name).Scores <= 0)
            {
                break;
            }

            count++;
        }

        _missionProgress.text = (Mathf.RoundToInt(count * 100f / ALevelStorage.Levels.Count)) + "%";

        if (_bestScore != null)
        {
            var score = DataStorage.Player.GetScores("arcade");
            _bestScore.text = string.Format(Lang.Get("txt_val_score"), score.Scores);
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        switch (btn)
        {
            case "arcade":
                GameData.ArcadeTask = null;
                GameData.ArcadeMission = null;
                InterimContext.LoadScene("arcade");
                break;

            default:
                base.OnBtnClick(btn, action);
                break;
        }
    }
}
