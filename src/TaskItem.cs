/*
 * Wraps one task slot that switches between an empty view and a progress view. It forwards their
 * parameterless events as events that carry this item, so the owner knows which slot was clicked.
 */
using UnityEngine;
using UnityEngine.UI;

class TaskItem : ExtMonoBeh
{
    EmptyTaskView _empty;
    ProgressTaskView _progress;
    
    UserTask _task;
    UserArcadeTask _arcade;

    public UnityEngine.Events.UnityAction<TaskItem> OnSpeedupTask = (a) => { };
    public UnityEngine.Events.UnityAction<TaskItem> OnRefreshTask = (a) => { };
    public UnityEngine.Events.UnityAction<TaskItem> OnDeleteTask = (a) => { };
    public UnityEngine.Events.UnityAction<TaskItem> OnRewardTask = (a) => { };

    /// <summary>
    /// Subscriptions are made once here, so calling Setup again never duplicates them.
    /// </summary>
    public void Awake()
    {
        _empty = GetChild<EmptyTaskView>("fon_lock");
        _empty.OnSpeedupTask += () => OnSpeedupTask(this);
        _empty.OnRefreshTask += () => OnRefreshTask(this);

        _progress = GetChild<ProgressTaskView>("fon_unlock");
        _progress.OnDeleteTask += () => OnDeleteTask(this);
        _progress.OnRewardTask += () => OnRewardTask(this);
    }

    public void Setup(UserTask task)
    {
        _task = task;
        // Only one of the two task references is kept, so the Task and Arcade properties show
        // which mode the item is in.
        _arcade = null;

        // An Undefined task type shows the empty view and hides the progress view. Any other type
        // does the reverse.
        if (_task.Type == TaskType.Undefined)
        {
            _empty.Visible = true;
            _empty.Setup(_task);
            _progress.Visible = false;
        }
        else
        {
            _progress.Visible = true;
            _progress.Setup(_task);
            _empty.Visible = false;
        }
    }

    public void Setup(UserArcadeTask task)
    {
        _task = null;
        _arcade = task;
        // For arcade tasks, the type None chooses the empty view.
        if (_arcade.Task.Type == ArcadeTaskType.None)
        {
            _empty.Visible = true;
            _empty.Setup(_arcade);
            _progress.Visible = false;
        }
        else
        {
            _progress.Visible = true;
            _progress.Setup(_arcade);
            _empty.Visible = false;
        }
    } 
    
    public UserTask Task { get { return _task; } }
    public UserArcadeTask Arcade { get { return _arcade; } }
}
