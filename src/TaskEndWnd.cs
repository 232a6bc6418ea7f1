/*
 * Result screen for an arcade task run. OnShow credits the coins taken in the race and checks
 * whether the achievement controller counts the task's target as reached. On a win it marks the
 * task complete and logs an analytics event. It then shows the task card and the win or lose
 * caption and button, and saves. The buttons either return to the menu scene, with a return screen
 * chosen here, or restart the race.
 */
using UnityEngine.UI;

internal class TaskEndWnd : GuiScreen
{
    private ProgressTaskView _task;
    private Animatroller _winCaption;
    private Animatroller _loseCaption;
    private Button _winButton;
    private Button _loseButton;

    protected override void OnStart()
    {
        base.OnStart();

        _task = GetChild<ProgressTaskView>("item");
        _winCaption = GetChild<Animatroller>("txt_win");
        _loseCaption = GetChild<Animatroller>("txt_lose");
        _winButton = GetChild<Button>("btn_get");
        _loseButton = GetChild<Button>("btn_restart");
    }

    protected override void OnShow()
    {
        base.OnShow();

        // The coins are credited on every show of this screen, win or lose.
        DataStorage.Player.GainReward(ResType.Coin, GameData.TakedCoins, ResPlace.Race);
        var isWin = GameContext.Controller.Achiev.IsComplete(GameData.UserArcadeTask.Task.Value);
        if (isWin) {
            GameData.UserArcadeTask.IsComplete = true;
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("wintask:" + GameData.UserArcadeTask.Task.Type + GameData.UserArcadeTask.Task.Reward + ":continue_counter" + GameData.ContinueCounter);
        }
        _task.Setup(GameData.UserArcadeTask, true);
        _winCaption.Visible = isWin;
        _loseCaption.Visible = !isWin;
        _winButton.gameObject.SetActive(isWin);
        _loseButton.gameObject.SetActive(!isWin);

        Saver.DoSave();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_home") {
            MenuContext.ReturnScreen = "task";
            InterimContext.LoadScene("menu");
        } else
        if (btn == "btn_get") {
            // The return string names the task screen and then a task_reward screen with the
            // arcade tag and this task's index. TaskRewardWnd reads those as ShowTag and
            // ShowParam.
            MenuContext.ReturnScreen = "task;task_reward arcade " + DataStorage.Player.ArcadeTasks.IndexOf(GameData.UserArcadeTask);
            InterimContext.LoadScene("menu");
        } else
        if (btn == "btn_restart")
        {
            ((GameWnd)Manager.GetScreen("game")).OnLoose(LooseItemType.Restart);
            Manager.MoveScreenBack("game");
        } else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
