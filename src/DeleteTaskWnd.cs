/*
 * Pressing btn_delete clears the task at index ShowParam from the survival or arcade list, chosen
 * by DataLoader.IsSurvive. It then logs the deletion, refreshes the parent list, hides the window
 * and saves; other buttons go to the base handler.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using GameAnalyticsSDK;

class DeleteTaskWnd : GuiScreen
{

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_delete")
        {            
            if (DataLoader.IsSurvive) 
            {
                var task = DataStorage.Player.Tasks[ShowParam];
                GameAnalytics.NewDesignEvent("delete_task:" + task.Type + task.Reward);
                task.Type = TaskType.None;
                // The slot becomes None, and its timer is set 1800 past Helper.TimeStamp.
                task.Timer = Helper.TimeStamp + 1800;
            }
            else
            {
                var task = DataStorage.Player.ArcadeTasks[ShowParam];
                GameAnalytics.NewDesignEvent("delete_task:" + task.Task.Type + task.Task.Reward);
                task.Task = new ArcadeTaskModel { Type = ArcadeTaskType.None };
                task.Timer = Helper.TimeStamp + 1800;
                // Completion belongs to the replaced task, so it is reset too.
                task.IsComplete = false;
            }            
            ((TasksWnd)Parent).Refresh();
            DelayedHideNode();
            Saver.DoSave();
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
