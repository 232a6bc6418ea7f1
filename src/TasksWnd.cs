/*
 * Task list screen. DataLoader.IsSurvive chooses between the player's classic Tasks and
 * ArcadeTasks. OnShow resizes the TaskItem pool to the list length and then runs Refresh. New
 * items are wired through OnCreateItem to the delete, reward, speed-up and refresh handlers. Those
 * handlers either reset a task and let the player regenerate the tasks, or open another screen
 * with the task's index.
 */
using System.Collections.Generic;
using UnityEngine;

internal class TasksWnd : GuiScreen
{
    private TaskItem _sample;

    private readonly List<TaskItem> _pool = new List<TaskItem>();

    protected override void OnStart()
    {
        base.OnStart();

        _sample = GetChild<TaskItem>("item");
    }

    protected override void OnShow()
    {
        base.OnShow();

        if (DataLoader.IsSurvive)
            Helper.ResizePool(_pool, _sample, DataStorage.Player.Tasks.Count, OnCreateItem);
        else
            Helper.ResizePool(_pool, _sample, DataStorage.Player.ArcadeTasks.Count, OnCreateItem);
        Refresh();
    }

    public void Refresh()
    {
        if (DataLoader.IsSurvive)
            for (var i = 0; i < DataStorage.Player.Tasks.Count; i++)
                _pool[i].Setup(DataStorage.Player.Tasks[i]);
        else
            for (var i = 0; i < DataStorage.Player.ArcadeTasks.Count; i++)
                _pool[i].Setup(DataStorage.Player.ArcadeTasks[i]);
    }

    private void OnCreateItem(TaskItem item)
    {
        // Runs for items the pool creates, so each handler is attached to each item.
        item.OnDeleteTask += OnDeleteTask;
        item.OnRewardTask += OnRewardTask;
        item.OnSpeedupTask += OnSpeedupTask;
        item.OnRefreshTask += OnRefreshTask;
    }

    private void OnRefreshTask(TaskItem item)
    {
        var task = item.Task;
        var arcade = item.Arcade;

        // An item carries either a classic task or an arcade task. Both checks let either kind
        // through.
        if (task != null) {
            task.Timer = 0;
            task.Type = TaskType.None;
        }
        if (arcade != null) {
            arcade.Timer = 0;
            arcade.Task = new ArcadeTaskModel {Type = ArcadeTaskType.None};
            arcade.IsComplete = false;
        }
        // The timer is zeroed and the type set to None first, so UpdateTasks treats the slot as
        // free.
        DataStorage.Player.UpdateTasks();
        Refresh();
        Saver.DoSave();
    }

    private void OnSpeedupTask(TaskItem task)
    {
        if (DataStorage.Player.Coins < DataStorage.Params.TaskSpeedupPrice) {
            Manager.SwitchScreen("not_enough coin " + (DataStorage.Params.TaskSpeedupPrice - DataStorage.Player.Coins));
            return;
        }
        // Nothing is paid yet. The coins are taken only in the confirm callback, and the null
        // second callback means cancel does nothing.
        Manager.SwitchScreen("message txt_speedup");
        ((MsgWnd)Manager.CurScreen).SetCallbacks(() => {
            DataStorage.Player.Pay(ResType.Coin, DataStorage.Params.TaskSpeedupPrice, ResPlace.Task, "Speedup");
            // After paying, the speed-up reuses the same reset as a plain refresh.
            OnRefreshTask(task);
        }, null);
    }

    private void OnRewardTask(TaskItem item)
    {
        var task = item.Task;
        var arcade = item.Arcade;

        if (task != null) {
            // The tag and index string is read by TaskRewardWnd, which pays the reward and resets
            // the slot.
            Manager.SwitchScreen("task_reward classic " + DataStorage.Player.Tasks.IndexOf(task));
        }
        if (arcade != null) {
            Manager.SwitchScreen("task_reward arcade " + DataStorage.Player.ArcadeTasks.IndexOf(arcade));
        }
    }

    private void OnDeleteTask(TaskItem item)
    {
        var task = item.Task;
        var arcade = item.Arcade;

        if (task != null) {
            ShowNode("node_task_delete  " + DataStorage.Player.Tasks.IndexOf(task));
        }
        if (arcade != null) {
            ShowNode("node_task_delete  " + DataStorage.Player.ArcadeTasks.IndexOf(arcade));
        }
    }
}
