/*
 * Shows one level entry in one of three states: completed, currently playable, or locked. Setup
 * picks the state from the player's scores for this level and for its required level, shows
 * exactly one of the three child views and passes it the model. Clicks on the item or on either
 * play button raise OnPlay only in the completed state, or in the playable state when that view
 * allows play. Awake must run before Setup because it binds the child views.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

class ALevelItem : ExtMonoBeh
{  
    private ALevelModel _model;
    private MissionLockView _lock;
    private MissionUnlockView _unlock;
    private MissionCurrentView _current;
    public UnityAction<ALevelItem> OnPlay;


    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnItemClick);
        _lock = GetChild<MissionLockView>("lock_progress");
        _unlock = GetChild<MissionUnlockView>("unlock");
        _current = GetChild<MissionCurrentView>("current");
        _current.GetChild<Button>("btn_play").onClick.AddListener(OnItemClick);
        _unlock.GetChild<Button>("btn_play").onClick.AddListener(OnItemClick);
    }

    private void OnItemClick()
    {
        // A locked item ignores every click, so OnPlay never fires for it.
        if (_unlock.Visible || (_current.Visible && _current.CanPlay))
        {
            OnPlay(this);
        }
    }

    public void Setup(ALevelModel level)
    {
        _model = level;
        // Any score above zero marks this level as completed.
        var al = DataStorage.Player.GetAScores(_model.Name);
        if (al.Scores > 0)
        {
            _unlock.Visible = true;
            _lock.Visible = false;
            _current.Visible = false;
            _unlock.Setup(_model);
            return;
        }
        // An empty ReqLevel, or a scored required level, makes this the playable level; for
        // example, with ReqLevel empty and no own score it shows the current view.
        if (string.IsNullOrEmpty(_model.ReqLevel) || DataStorage.Player.GetAScores(_model.ReqLevel).Scores > 0)
        {
            _unlock.Visible = false;
            _lock.Visible = false;
            _current.Visible = true;
            _current.Setup(_model);
            return;
        }
        _unlock.Visible = false;
        _lock.Visible = true;
        _current.Visible = false;
        _lock.Setup(_model);
    }

    public ALevelModel Model { get { return _model; } }

    /// <summary>
    /// True only when Setup chose the playable state.
    /// </summary>
    public bool IsCurrent { get { return _current.Visible; } }
}
