/*
 * Shows one active task, either a regular UserTask or an arcade UserArcadeTask, depending on which
 * Setup overload is called. It shows the description, the icon, the progress text, the reward, and
 * whichever of the claim, lock, play or close buttons apply. Claim and close clicks are passed to
 * the owner through the OnRewardTask and OnDeleteTask callbacks. Play loads the arcade task's
 * level and starts the runner scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

class ProgressTaskView : ExtMonoBeh
{
    Text _progress;
    Text _progressFin;
    Text _desc;
    Image _icon;

    RewardItem _reward;
    Button _get;
    Image _getLock;
    Button _btnPlay;
    Button _btnClose;

    UserTask _task;
    UserArcadeTask _arcade;

    /// <summary>
    /// The callbacks start as empty lambdas, so a click with no subscriber does nothing instead of
    /// throwing.
    /// </summary>
    public UnityEngine.Events.UnityAction OnDeleteTask = () => { };
    public UnityEngine.Events.UnityAction OnRewardTask = () => { };

    public void Awake()
    {
        _progress = GetChild<Text>("txt_progress");
        _progressFin = GetChild<Text>("txt_progress_complete");
        _desc = GetChild<Text>("txt_desc");
        _icon = GetChild<Image>("icon");

        _reward = GetChild<RewardItem>("reward");
        
        _get = GetChild<Button>("btn_get");
        // The claim, play and close buttons are optional. Their listeners are added only when the
        // child is found.
        if (_get != null)
            _get.onClick.AddListener(OnReward);

        _getLock = GetChild<Image>("btn_get_lock");

        
        _btnPlay = GetChild<Button>("btn_play");
        if (_btnPlay != null)
            _btnPlay.onClick.AddListener(OnPlay);
        
        
        _btnClose = GetChild<Button>("btn_close");
        if (_btnClose != null)
            _btnClose.onClick.AddListener(OnDelete);
    }

    void OnPlay()
    {
        // This uses _arcade, so play works only after the arcade Setup overload has been called.
        // The level JSON is loaded from Resources at levels/<level name>.
        var lvlAsset = Resources.Load<TextAsset>("levels/" + _arcade.Task.Level);
        if (lvlAsset == null)
        {
            Helper.LogError("Unknown level: levels/" + _arcade.Task.Level);
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Error, "Unknown level: levels/" + _arcade.Task.Level);
            // If the level is missing, the error is logged and reported to GameAnalytics, and the
            // current scene stays loaded.
            return;
        }
        var lvl = new LevelModel();
        lvl.Load(utils.JSON.Parse(lvlAsset.text));
        // The name is set from the task because the loaded JSON does not provide the key used to
        // look the level up.
        lvl.Name = _arcade.Task.Level;
        GameData.ArcadeTask = lvl;
        GameData.UserArcadeTask = _arcade;
        // Storing the arcade task and clearing ArcadeMission tells later scenes that this run is
        // an arcade task, not a mission.
        GameData.ArcadeMission = null;
        InterimContext.LoadScene("runner");
    }
    void OnDelete()
    {
        OnDeleteTask();
    }
    void OnReward()
    {
        OnRewardTask();
    }

    public void Setup(UserTask task)
    {
        _task = task;

        _desc.text = Lang.Get("task_" + _task.Type);

        _get.gameObject.SetActive(_task.Progress >= _task.Value);
        // A task counts as claimable once Progress reaches Value. For example, 7 of 5 shows "5/5"
        // in the finished text, capped at Value. 3 of 5 shows "3/5" in the normal text.
        if (_task.Progress >= _task.Value)
        {
            _progressFin.text = _task.Value + "/" + _task.Value;
            _progress.text = string.Empty;
        }
        else
        {
            _progressFin.text = string.Empty;
            _progress.text = _task.Progress + "/" + _task.Value;
        }

        // When the task cannot be claimed yet, arcade mode shows the play button and regular mode
        // shows a lock. A claimable task shows neither.
        _getLock.gameObject.SetActive(!_get.gameObject.activeSelf && !DataLoader.IsArcade);
        _btnPlay.gameObject.SetActive(!_get.gameObject.activeSelf && DataLoader.IsArcade);

        _icon.sprite = ResStorage.GetSprite("icons/tasks/task_" + _task.Type);

        _reward.Setup(_task.Reward);
    }

    public void Setup(UserArcadeTask task, bool inGame = false)
    {
        _arcade = task;

        _desc.text = Lang.Get("task_" + _arcade.Task.Type);

        if (_get != null)
        {
            _get.gameObject.SetActive(task.IsComplete);
        }

        if (inGame)
        {
            // During a run, the live achievement value is rounded. For example, 12.6 against a
            // target of 20 shows "13/20". Outside a run, only the target is shown.
            _progress.text = Mathf.RoundToInt(GameContext.Controller.Achiev.Value) + "/" + _arcade.Task.Value;
        }
        else
        {
            _progress.text = _arcade.Task.Value.ToString();
        }
        // The lock and play buttons are toggled only when the finished-progress text exists.
        if (_progressFin != null)
        {
            _progressFin.text = string.Empty;

            _getLock.gameObject.SetActive(!_get.gameObject.activeSelf && !DataLoader.IsArcade);
            _btnPlay.gameObject.SetActive(!_get.gameObject.activeSelf && DataLoader.IsArcade);
        }


        _icon.sprite = ResStorage.GetSprite("icons/tasks/task_" + _arcade.Task.Type);

        _reward.Setup(_arcade.Task.Reward);

        if (_btnClose != null)
        {
            // The close button is hidden only in game when the reward is ready to claim.
            _btnClose.gameObject.SetActive(!inGame || !_get.gameObject.activeSelf);
        }
    }
}
