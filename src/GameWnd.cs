/*
 * In-race HUD screen. OnShow picks the left- or right-handed control layout and sets up the
 * joystick and the panels for the current mode. Before the race starts, it may divert first to the
 * controls screen, the joystick screen, or the attack tutorial. Update turns keyboard and
 * on-screen buttons into BeeController and Joystick input and adds speed-based scores. It also
 * drains pending dodges into floating score labels. Pause, lose, buy and start overlays are shown
 * through ShowNode. IsPause, which stops scoring and hides the GUI node, is true while any of them
 * is visible or another screen is current.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameWnd : GuiScreen
{
    private Text _distVal;
    private FinishPanel _finish;
    private CoinsPanel _coins;
    private ScoresPanel _scores;
    private TimePanel _time;
    private TaskPanel _task;
    private StarsPanel _stars;
    private Image _nitro;
    private Image _break;
    /// <summary>
    /// These two flags let the controls and joystick screens be diverted to at most once per
    /// instance of this screen.
    /// </summary>
    bool _askControl = true;
    bool _showTapjoy = true;
    private Text _dodgeSample;
    private Joystick _joy;
    Image _joyArcade;
    Image _joySurvive;
    private BonusItem _bonusSample;
    /// <summary>
    /// Holds the fractional part of the speed scores between frames. Only whole points are moved
    /// into CurScores.
    /// </summary>
    float _speedScores;
    private TouchCatcher _btnNitro;
    private TouchCatcher _btnBreak;

    private StartNode _nodeStart;
    private EndPopup _nodeLose;
    private BuyEquipNode _nodeBuy;
    private PauseNode _nodePause;
    private PauseTaskNode _nodeTaskPause;
    private GameObject _guiNode;

    protected override void OnStart()
    {
        base.OnStart();
        _distVal = GetChild<Text>("txt_timer");
        _dodgeSample = GetChild<Text>("txt_dodge");
        _dodgeSample.text = string.Empty;

        _bonusSample = GetChild<BonusItem>("boost");
        // The bonus template is handed to the bonus system before any race starts.
        GameContext.Controller.Bonuses.Setup(_bonusSample);

        _finish = GetChild<FinishPanel>("node_finish");
        _coins = GetChild<CoinsPanel>("node_coin");
        _scores = GetChild<ScoresPanel>("score");
        _time = GetChild<TimePanel>("time");
        _task = GetChild<TaskPanel>("task");
        _stars = GetChild<StarsPanel>("mission");

        _nodeStart = GetNode<StartNode>();
        _nodeBuy = GetNode<BuyEquipNode>();
        _nodeLose = GetNode<EndPopup>();
        _nodePause = GetNode<PauseNode>();
        _nodeTaskPause = GetNode<PauseTaskNode>();
        _guiNode = GetNode("gui");
    }

    /// <summary>
    /// Time before which a lose interstitial is not shown: 30 Helper.TimeStamp units after this
    /// screen is created. After each interstitial it moves 60 units on.
    /// </summary>
    uint _loseAdv = Helper.TimeStamp + 30;
    protected override void OnShow()
    {
        base.OnShow();
        // Coming back while the lose popup is open keeps the race state as it is. Nothing is reset
        // or shown again.
        if (_nodeLose.Visible)
        {
            return;
        }

        HideNodes();
        _guiNode.SetActive(true);
        // tempNode stays this screen when the side-specific node is missing. The controls are then
        // looked up across the whole screen.
        var gui = GetNode(DataStorage.Player.IsLeft ? "left" : "right");
        ExtMonoBeh tempNode = this;
        if (gui != null)
        {
            tempNode = gui.AddComponent<ExtMonoBeh>();
        }

        tempNode.Visible = true;
        _btnNitro = tempNode.GetChild<TouchCatcher>("btn_nitro");
        _btnBreak = tempNode.GetChild<TouchCatcher>("btn_break");
        _joy = tempNode.GetChild<Joystick>("btn");
        _joyArcade = tempNode.GetChild<Image>("arcade");
        _joySurvive = tempNode.GetChild<Image>("survival");

        _nitro = GetChild<Image>("pb_nitro");
        _break = GetChild<Image>("pb_break");
        _finish.Visible = GameData.LevelData != null;
        _coins.Visible = GameData.IsSurvive || (DataLoader.IsArcade && GameData.LevelData == null);
        _scores.Visible = GameData.IsSurvive || (DataLoader.IsArcade && GameData.LevelData == null && GameData.ArcadeMission == null);
        _time.Visible = false;
        _task.Setup();
        _task.Visible = GameData.ArcadeTask != null;
        _stars.Setup();
        _stars.Visible = GameData.ArcadeMission != null && string.IsNullOrEmpty(GameData.ArcadeMission.Reward);

        GameContext.Instance.SwitchMusic(true);
        // Arcade races without a task steer sideways only. Every other mode uses both axes.
        var axes = DataLoader.IsArcade && GameData.ArcadeTask == null ?
            Joystick.AxisOption.OnlyHorizontal : Joystick.AxisOption.Both;
        _joy.Setup(axes);

        // The joystick is already set up before the screen switch, so when the race screen shows
        // again it re-runs this method with the flag cleared.
        if (_askControl && DataStorage.Player.AskControll)
        {
            _guiNode.SetActive(false);
            _askControl = false;
            Manager.SwitchScreen("controls");
            return;
        }

        if (_showTapjoy && DataStorage.Player.ShowTapJoy)
        {
            _guiNode.SetActive(false);
            _showTapjoy = false;
            Manager.SwitchScreen("joystick");
            return;
        }

        if (_joySurvive != null)
        {
            _joySurvive.gameObject.SetActive(axes == Joystick.AxisOption.OnlyHorizontal);
        }

        if (_joyArcade != null)
        {
            _joyArcade.gameObject.SetActive(axes == Joystick.AxisOption.Both);
        }

        // An unfinished attack tutorial takes over here. The start node and the banner are not
        // shown in that case.
        if (!TutorManager.Instance.IsTutorComplete(Tutor.Attack))
        {
            TutorManager.Instance.Load("Attack");
            return;
        }

        ShowStart();
        if (!DataStorage.Player.OffAdv)
        {
            AdsManager.ShowBanner();
        }
    }

    public bool IsPause
    {
        // Also true while another screen, such as controls or joystick, is current. Update then
        // stops adding speed scores and hides the GUI node.
        get { return Manager.CurScreen != this || _nodeStart.Visible || _nodeBuy.Visible || _nodePause.Visible || 
            _nodeLose.Visible || _nodeTaskPause.Visible;}
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Joystick.AxeX = -1;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            Joystick.AxeX = 1;
        }

        // Releasing either arrow zeroes the axis, even if the other arrow is still held. Holding
        // it sets the axis again on the next frame.
        if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            Joystick.AxeX = 0;
        }
           
        // Up and down are read only when the joystick is not limited to the horizontal axis.
        if(_joy.axesToUse != Joystick.AxisOption.OnlyHorizontal)
        {
            if (Input.GetKey(KeyCode.DownArrow))
            {
                Joystick.AxeY = -1;
            }

            if (Input.GetKey(KeyCode.UpArrow))
            {
                Joystick.AxeY = 1;
            }

            if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.UpArrow))
            {
                Joystick.AxeY = 0;
            }
        }

        BeeController.Break = _btnBreak.IsDown() || Input.GetKey(KeyCode.LeftControl);
        BeeController.Nitro = _btnNitro.IsDown() || Input.GetKey(KeyCode.Space);
        var flyer = DataStorage.Bugs[DataStorage.Flyers[DataStorage.Player.Flyer]];
        if (!IsPause)
        {
            if (GameContext.Controller.Bee.CurVel > flyer.zero_score_speed)
            {
                // Scores grow with the speed above zero_score_speed, times the frame time.
                // Example: CurVel 12, threshold 10, 0.1 s frames gives 0.2 per frame. After six
                // frames, 1.2 moves 1 point (2 under X2) into CurScores and leaves 0.2.
                _speedScores += Time.deltaTime * (GameContext.Controller.Bee.CurVel - flyer.zero_score_speed);
                if (_speedScores > 1)
                {
                    GameContext.Instance.CurScores += (int)_speedScores *
                        (GameContext.Controller.Bonuses.IsActive(BonusType.X2) ? 2 : 1);
                    _speedScores -= (int)_speedScores;
                }
            }
        }

        _nitro.fillAmount = GameContext.Controller.GetNitro();
        _break.fillAmount = GameContext.Controller.GetBreak();
        ShowDodge();

        GameData.Scores = GameContext.Instance.CurScores;
        if (_distVal != null)
        {
            _distVal.text = GameContext.Controller.GetCurTime().ToString();
        }
        _guiNode.SetActive(!IsPause);
    }

    private void ShowDodge()
    {
        // Drains every pending dodge this frame. GetDodge is called until it returns a pair whose
        // Key is -0.5 or lower.
        for (var dodge = GameContext.Controller.GetDodge(); dodge.Key > -0.5f; dodge = GameContext.Controller.GetDodge())
        {
            bool isValid = true;
            // With an arcade task, a dodge counts only if the task is a dodge task, and for the
            // vehicle-specific types only when the dodged CarType matches.
            if (DataLoader.IsArcade && GameData.ArcadeTask != null)
            {
                if(!GameData.UserArcadeTask.Task.IsDodge())
                {
                    isValid = false;
                }

                if (isValid && GameData.UserArcadeTask.Task.Type == ArcadeTaskType.DodgeBike && dodge.Value != CarType.Bike)
                {
                    isValid = false;
                }
                    
                if (isValid && GameData.UserArcadeTask.Task.Type == ArcadeTaskType.DodgeCar && dodge.Value != CarType.Car)
                {
                    isValid = false;
                }
                    
                if (isValid && GameData.UserArcadeTask.Task.Type == ArcadeTaskType.DodgeBus && dodge.Value != CarType.Bus)
                {
                    isValid = false;
                }
            }

            if (isValid)
            {
                // Points are the controller's dodge scores scaled by the dodge Key, then rounded.
                // A result of 0 or less shows nothing.
                var scores = Mathf.RoundToInt(GameContext.Controller.GetDodgeScores() * dodge.Key);
                if (scores > 0)
                {
                    var txt = Helper.Clone<Text>(_dodgeSample.gameObject, null);
                    txt.text = Helper.Signed(scores);
                    // The label waits 0.2 s and plays a sound, then flies for 1.2 s to the score
                    // panel. Only then are the points added, doubled if X2 is active at that
                    // moment. Finally the label fades over 0.3 s and is destroyed.
                    new TweenSequence()
                        .Add(new TweenWait(0.2f, x => GameContext.Controller.Bee.Sounds.Play("dodge")))
                        .Add(new TweenMoveTo(1.2f, txt.transform, _scores.transform))
                        .Add(new TweenWait(0, x => GameContext.Instance.CurScores += scores*
                            (GameContext.Controller.Bonuses.IsActive(BonusType.X2) ? 2 : 1)))
                        .Add(new TweenFade(0.3f, txt, 0))
                        .Add(new TweenWait(0.1f, x => DestroyImmediate(txt.gameObject))).DoAlive();
                }
            }
        }
    }

    public void ShowPause()
    {
        // Music is switched off even when the call returns early because a pause is already
        // showing.
        GameContext.Instance.SwitchMusic(false);
        if (IsPause)
        {
            return;
        }

        if (GameData.ArcadeTask != null)
        {
            ShowNode(_nodeTaskPause);
        }
        else
        {
            ShowNode(_nodePause);
        }
            
        // Progress is saved on each pause, and the cars' sounds are paused along with the race.
        Saver.DoSave();
        GameContext.Controller.CarsSoundPause(true);
    }

    public void ShowLose()
    {
        GameContext.Instance.SwitchMusic(false);
        ShowNode(_nodeLose);
        Saver.DoSave();
        // Interstitials on a loss are spaced by the _loseAdv timestamp and skipped for players
        // with OffAdv.
        if (!DataStorage.Player.OffAdv && _loseAdv < Helper.TimeStamp)
        {
            _loseAdv = Helper.TimeStamp + 60;
            AdsManager.ShowInter();
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_purchase" || btn == "btn_equip")
        {
            ShowNode(_nodeBuy);
        }
        else if (btn == "btn_pause")
        {
            ShowPause();
            // An interstitial is requested on each pause click unless OffAdv is set, and this one
            // is not spaced by a timer.
            if (!DataStorage.Player.OffAdv)
            {
                AdsManager.ShowInter();
            }
        }
        else if (btn == "btn_menu")
        {
            InterimContext.LoadScene("menu");
        }
        else if (btn == "btn_restart")
        {
            RestartRace();
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    void RestartRace()
    {
        // Pending day-time tweens are removed before the race is set up again with the same level
        // and the current flyer.
        TimersManager.RemoveAllByType(typeof (TweenDayTime));
        GameContext.Instance.CurScores = 0;
        GameData.Reset();
        _scores.Reset();
        GameContext.Controller.Setup(
            GameContext.Instance.Level, DataStorage.Flyers[DataStorage.Player.Flyer]);

        // Only arcade mode restarts the bee at once. Other modes are not shown the start node
        // here.
        if (DataLoader.IsArcade)
        {
            ShowStart();
        }

        GameContext.Instance.SwitchMusic(true);
    }

    public void OnLoose(LooseItemType type)
    {
        if (type == LooseItemType.Restart)
        {
            RestartRace();
        }
        else if (type == LooseItemType.Continue)
        {
            // The price grows with each continue: ContinueCounter × 3 × HelmetPrice[0]. Example:
            // counter 2 and price 10 costs 60 coins.
            DataStorage.Player.Pay(ResType.Coin,
                GameData.ContinueCounter * 3 * DataStorage.Params.HelmetPrice[0], 
                ResPlace.Continue, "pay");
            Saver.DoSave();
            GameContext.Controller.Bee.ShowIDDQD(0);
            GameContext.Controller.Bee.SetStartSpeed();
        }
        else if(type == LooseItemType.ContinueAd)
        {
            // The ad continue passes 2.5 to ShowIDDQD, where the paid continue passes 0.
            GameContext.Controller.Bee.ShowIDDQD(2.5f);
            GameContext.Controller.Bee.SetStartSpeed();
        }

        // Every outcome, including ones not matched above, shows the bee again and resumes the
        // cars' sounds and the music.
        GameContext.Controller.Bee.Visible = true;
        GameContext.Controller.CarsSoundPause(false);
        GameContext.Instance.SwitchMusic(true);
    }

    public void OnCloseBuy()
    {
        ShowStart();
    }

    public void ShowStart()
    {
        // Arcade races start the bee right away. Other modes wait on the start node.
        if (DataLoader.IsArcade)
        {
            GameContext.Controller.Bee.Visible = true;
            GameContext.Controller.Bee.GameStart();
        }
        else
        {
            ShowNode(_nodeStart);
        }
        // Scores, race data and the leftover speed fraction are cleared on every start, so points
        // from a previous attempt do not carry over.
        _scores.Reset();
        GameContext.Instance.CurScores = 0;
        GameData.Reset();
        _speedScores = 0;
    }

    public void ShowShop()
    {
        ShowNode(_nodeBuy);
    }
}
