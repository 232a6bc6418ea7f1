/*
 * Runs the gameplay scene. It sends play to the loading scene until data is ready, picks a road
 * controller for the mode, builds or takes the level, and updates the controller every frame while
 * the game screen is visible and not paused. When a run finishes, it ends the controller, records
 * scores and task progress for levels, saves, and switches to the matching result screen. It also
 * exposes the active controller statically, shows pause when the app is paused, and controls the
 * game music.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using VacuumShaders.CurvedWorld;
using utils;

internal class GameContext : ScreenManager
{
    public static GameContext Instance { get; private set; }

    private RunnerController _road;
    private GameWnd _game;
    private AudioSource _gameMusic;

    public Transform PivotPoint;

    public BendDir Bend = BendDir.Random;
    public float Top = -0.4f;
    public float Bottom = -2.4f;
    public float LeftRight = -3.2f;
    public float BendSpeed = 0.12f;

    [Space(5)]
    public GameObject NitroFx;
    public GameObject RainFx;
    public CloudView Cloud;

    [Space(5)]
    [SerializeField]
    private TextAsset _block;

    [Space(5)]
    [Range(0.01f, 1f)]
    public float TimeScale = 1f;

    [Space(5)]
    public bool ShowOverhuds;

    [SerializeField]
    private GameObject _mission;

    protected override void OnAwake()
    {
        base.OnAwake();
        // If the scene opens before data is loaded, play goes to the loading scene, which gets
        // this scene's name to return to; Instance is not set on that path.
        if (!DataStorage.IsLoaded)
        {
            LoadingContext.LoadScene = gameObject.scene.name;
            SceneManager.LoadScene("loading");
            return;
        }

        Instance = this;
        CurManager = this; // Ручной запуск в редакторе

        // Level data and survival runs ignore the inspector's block and mission, so the level
        // decides the road.
        if (GameData.LevelData != null || GameData.IsSurvive)
        {
            _block = null;
            _mission = null;
        }

        // A chosen arcade mission replaces any mission set in the inspector.
        if (GameData.ArcadeMission != null)
        {
            _mission = ResStorage.GetPrefab(GameData.ArcadeMission.Prefab);
        }

        _gameMusic = GetChild<AudioSource>("GameMusic");
        NitroFx.SetActive(false);
        RainFx.SetActive(false);
    }

    protected override void OnStart()
    {
        base.OnStart();

        var cw = gameObject.AddComponent<CurvedWorld_Controller>();
        cw.pivotPoint = PivotPoint;

        // Arcade without level data uses a mission controller when a mission prefab exists and a
        // plain arcade controller otherwise; level data and survival use RoadController.
        if (DataLoader.IsArcade && GameData.LevelData == null)
        {
            if (_mission != null)
            {
                if (GameData.ArcadeMission == null)
                {
                    // When started with an inspector mission, the stored mission is found by a
                    // prefab path that ends in the prefab's name.
                    GameData.ArcadeMission = ALevelStorage.Levels.FirstOrDefault(x => x.Prefab.EndsWith("/" + _mission.name));
                }
                _road = new ArcadeMissionController(cw);
                ((ArcadeMissionController)_road).SetView(_mission.Clone());
            }
            else
            {
                _road = new ArcadeController(cw);
            }
        }
        else
        {
            _road = new RoadController(cw);
        }

        LoadRoad();
    }

    private void LoadRoad()
    {
        // A preset Level is kept; otherwise the level comes from level data, then the survival
        // file, then mission defaults, then the arcade block.
        if (Level == null)
        {
            if (GameData.LevelData != null)
            {
                Level = GameData.LevelData;
            }
            else if (GameData.IsSurvive)
            {
                Level = new LevelModel();
                Level.Load(utils.JSON.Parse(Resources.Load<TextAsset>("levels/survival").text));
            }
            else
            {
                if (_mission != null)
                {
                    Level = new LevelModel();
                    // Missions use fixed values: the "arcade" siding, distance 1910 and daytime
                    // 12.
                    Level.Siding = "arcade";
                    Level.Dist = 1910;
                    Level.Daytime = 12;
                }
                else if (DataLoader.IsArcade)
                {
                    var lvl = new LevelModel();
                    lvl.Load(utils.JSON.Parse(_block.text));
                    Level = lvl;
                }
            }
        }

        // Player.Flyer indexes DataStorage.Flyers, so a value of 1 gives "bug0".
        _road.Setup(Level, DataStorage.Flyers[DataStorage.Player.Flyer]);
    }

    public int CurScores { get; set; }

    public void OnApplicationPause(bool val)
    {
        if (_game != null && _game.Visible)
        {
            _game.ShowPause();
        }
    }

    [HideInInspector]
    public LevelModel Level;

    private void Update()
    {
        Time.timeScale = TimeScale;
        float delta = Time.deltaTime;
        TutorManager.Instance.DoUpdate();

        if (CurScreen != null && CurScreen.name == "game" && CurScreen.Visible)
        {
            // The game screen is looked up the first time it is current and visible, then reused.
            if (_game == null)
            {
                _game = GetScreen("game") as GameWnd;
            }

            if (_game != null && !_game.IsPause)
            {
                _road.DoUpdate(delta);
            }
        }
    }

    public void LoseGame()
    {
        _game.ShowLose();
    }

    public void GameFinish()
    {
         _road.GameOver();
        BeeController.Nitro = false;
        _game.Visible = false;

        // The score stays 0 for runs without level data, so arcade and survival runs record
        // nothing here and end with score 0.
        int score = 0;
        var model = GameData.LevelData;

        if (model != null)
        {
            score = CurScores;

            // Keeps the best achievement among the level's target, this run's value and the stored
            // result.
            float prAchiev = AchievController.GetBest(model.Achiev, _road.Achiev.Value, DataStorage.Player.GetScores(model.Name).Achiev);
            for (int i = 0; i < DataStorage.Player.Tasks.Count; i++)
            {
                UserTask task = DataStorage.Player.Tasks[i];
                if (task.Type == TaskType.TakeScores)
                {
                    // TakeScores tasks add this run's score, and NoBreak tasks add one for each
                    // run where break was not used.
                    task.Progress += score;
                }
                if (task.Type == TaskType.NoBreak)
                {
                    if (!_road.Achiev.BreakUsed)
                    {
                        task.Progress += 1;
                    }
                }
            }

            DataStorage.Player.SaveScores(model.Name, score, prAchiev, _road.Achiev.IsComplete(model.AchievVal), GameData.ContinueCounter, GameData.TakedCoins);
        }
        Saver.DoSave();

        if (GameData.ArcadeTask != null)
        {
            SwitchScreen("task_end");
        }
        else if (GameData.ArcadeMission != null)
        {
            SwitchScreen("mission_end");
        }
        else
        {
            // The score is added to the screen name after two spaces, so a score of 40 gives
            // "end_win  40".
            SwitchScreen("end_win  " + score);
        }
    }

    public static RunnerController Controller
    {
        get
        {
            return Instance._road;
        }
    }

    /// <summary>
    /// With music on, true resumes or starts the track and false pauses it; with music off, the
    /// track is paused in either case.
    /// </summary>
    public void SwitchMusic(bool game)
    {
        if (Options.Instance.MusicOn)
        {
            if (!game && _gameMusic.isPlaying)
            {
                _gameMusic.Pause();
            }
            if (game)
            {
                if (_gameMusic.isPlaying)
                {
                    _gameMusic.UnPause();
                }
                else
                {
                    _gameMusic.Play();
                }
            }
        }
        else
		{
            if (_gameMusic.isPlaying)
			{
                _gameMusic.Pause();
            }
        }
    }

    public override bool IsSoundOn()
    {
        return Options.Instance.SoundsOn;
    }

}
