/*
 * Stands in for an empty task slot, counting down until a task or arcade task refreshes and
 * offering a paid speedup. Setup stores the task and shows the speedup price. Update rewrites the
 * countdown each frame and raises OnRefreshTask once the timer is reached.
 */
using UnityEngine.UI;
using UnityEngine.Events;

internal class EmptyTaskView : ExtMonoBeh
{
    private Text _timer;

    private Text _speedupPrice;

    private UserTask _task;

    private UserArcadeTask _arcade;

    /// <summary>
    /// The empty default handlers let Invoke run before anyone subscribes.
    /// </summary>
    public UnityAction OnSpeedupTask = () => { };

    public UnityAction OnRefreshTask = () => { };

    private void Awake()
    {
        this._timer = this.GetChild<Text>("txt_time");
        this._speedupPrice = this.GetChild<Text>("txt_price");
        Button button = this.GetChild<Button>("btn_get");
        if (button != null)
        {
            button.onClick.AddListener(this.OnSpeedup);
        }
    }

    private void OnSpeedup()
    {
        this.OnSpeedupTask.Invoke();
    }

    public void Setup(UserTask task)
    {
        this._task = task;
        this._speedupPrice.text = DataStorage.Params.TaskSpeedupPrice.ToString();
        // Called directly so the countdown shows before the next frame.
        this.Update();
    }

    public void Setup(UserArcadeTask task)
    {
        this._arcade = task;
        this._speedupPrice.text = DataStorage.Params.TaskSpeedupPrice.ToString();
        this.Update();
    }

    private void Update()
    {
        if (this._task != null)
        {
            if (this._task.Timer > Helper.TimeStamp)
            {
                this._timer.text = Helper.GetDottedTimeSpan(this._task.Timer);
            }
            else
            {
                this._timer.text = string.Empty;
                this.OnRefreshTask.Invoke();
            }
        }
        // When both tasks are set, the arcade timer writes the text last.
        if (this._arcade != null)
        {
            if (this._arcade.Timer > Helper.TimeStamp)
            {
                this._timer.text = Helper.GetDottedTimeSpan(this._arcade.Timer);
            }
            else
            {
                this._timer.text = string.Empty;
                this.OnRefreshTask.Invoke();
            }
        }
    }
}
