/*
 * Runs one game session: Setup resets the bee, bonuses, achievements, meters and world bend,
 * builds six looping siding chunks, then calls the OnSetup hook. Each frame DoUpdate updates the
 * nitro and brake meters, bonuses and bee, then UpdateCurves eases the bend toward a target
 * direction, scrolls and recycles the siding and calls OnUpdateCurves for subclass content.
 * Distance grows with bee speed plus EnvSpeed, and the game finishes once it reaches the level
 * length. _curTime is -1 before Setup and after GameOver, which makes DoUpdate do nothing.
 */
using System.Collections.Generic;
using DI.Extensions;
using UnityEngine;
using UnityEngine.Events;
using VacuumShaders.CurvedWorld;

internal class RunnerController
{
    private readonly BeeController _bee = new BeeController();
    private readonly BonusController _bonuses = new BonusController();
    private readonly List<RoadChunk> _siding = new List<RoadChunk>();
    /// <summary>
    /// Current bend sent to the curve controller; x comes from the Top or Bottom setting, y from
    /// plus or minus LeftRight.
    /// </summary>
    private Vector2 _curBend = new Vector2(-4, -4);
    /// <summary>
    /// -1 means the bend is moving; a positive value is the pause in seconds before the next move.
    /// </summary>
    private float _waitNextBend = -1f;
    private readonly CurvedWorld_Controller _curve;
    protected float EnvSpeed;
    private RoadChunk _sideSample;
    private BendDir _curBendDir;
    /// <summary>
    /// Table indexed by BendDir cast to int, rebuilt from GameContext on each use so changed
    /// settings take effect at once.
    /// </summary>
    private readonly Vector2[] _bendDirs = new Vector2[6];
    private Vector2 _toBend;
    private BendDir _toBendDir;
    /// <summary>
    /// Full offset from the bend at the moment the target was chosen, used as a fixed direction so
    /// the step size does not shrink near the target.
    /// </summary>
    private Vector2 _toBendVel;
    private float _curTime = -1f;
    private float _curDist;

    protected LevelModel Level;
    protected float CurNitro;
    protected float CurBreak;
    private readonly AchievController _achievs = new AchievController();

    public RunnerController(CurvedWorld_Controller curve)
    {
        _curve = curve;
        // Ending a bonus is passed on to the bee.
        _bonuses.OnFinishBonus += bonus => _bee.OnFinishBonus(bonus);
    }

    public void Setup(LevelModel level, string flyer)
    {
        _bee.Setup(flyer);
        _bee.Visible = false;

        Level = level;
        HideRoad();

        if (Level != null)
        {
            _achievs.Setup(Level.Achiev);
            DayTimeSettings.ApplyClock(Level.Daytime);
        }

        // Runs after the level's achievement setup, so in arcade mode the task type is applied
        // last.
        if (DataLoader.IsArcade && GameData.ArcadeTask != null)
        {
            _achievs.Setup(GameData.UserArcadeTask.Task.Type);
        }

        // Picks one of the six directions and applies it at once, with no easing, before choosing
        // the first target.
        _curBendDir = (BendDir)Random.Range(0, 6);
        _curBend = GetBendForDir(_curBendDir);
        _curve.SetBend(_curBend);
        CalcNextBend();
        _bonuses.Clear();

        _bee.Visible = true;
        _bee.GameStart();
        GameContext.Instance.RainFx.SetActive(false);

        _curTime = 0f;
        _curDist = 0f;
        CurNitro = 0f;
        // Brake starts full and nitro empty.
        CurBreak = 1;
        _bee.Sounds.SetPlaying("fly", true);

        // The sample is shown only while cloning so each clone starts visible; the six chunks sit
        // at 0, 60 ... 300.
        _sideSample = Helper.Load<RoadChunk>("enveronment/siding/" + Level.Siding);
        _sideSample.Visible = true;
        for (var i = 0; i < 6; i++)
        {
            var siding = _sideSample.Clone<RoadChunk>();
            siding.name = _sideSample.name;
            siding.Pos = 60 * i;
            siding.Randomize();
            _siding.Add(siding);
        }
        _sideSample.Visible = false;
        // Called last so subclasses see the new Level and the reset state.
        OnSetup();
    }

    protected virtual void OnSetup()
    { }

    private void CalcNextBend()
    {
        if (GameContext.Instance.Bend == BendDir.Random)
        {
            // Random mode alternates between the two groups: Top always goes to South, South goes
            // to any other direction, Bottom goes to Top, and every other direction goes to Top or
            // Bottom at even odds.
            if (_curBendDir == BendDir.Top)
            {
                _toBendDir = BendDir.South;
            }
            else if (_curBendDir == BendDir.South)
            {
                _toBendDir = (BendDir)Random.Range(0, 6);
                if (_toBendDir == _curBendDir)
                {
                    _toBendDir = (BendDir)(((int)_toBendDir + Random.Range(1, 5)) % 6);
                }
            }
            else
            {
                _toBendDir = Random.Range(0, 100) < 50 || _curBendDir == BendDir.Bottom ? BendDir.Top : BendDir.Bottom;
            }
        }
        else
        {
            _toBendDir = GameContext.Instance.Bend;
        }

        // Reads the target through the table so _toBendVel is measured from the current bend.
        _toBend = GetBendForDir(_toBendDir);
        _toBendVel = _toBend - _curBend;
    }

    /// <summary>
    /// Builds the six bend vectors from current settings and returns the one for dir: indexes 0, 1
    /// and 5 use Top, 2, 3 and 4 use Bottom, with y being 0, minus or plus LeftRight.
    /// </summary>
    private Vector2 GetBendForDir(BendDir dir)
    {
        var ctx = GameContext.Instance;
        _bendDirs[0] = new Vector2(ctx.Top, 0);
        _bendDirs[1] = new Vector2(ctx.Top, -ctx.LeftRight);
        _bendDirs[2] = new Vector2(ctx.Bottom, -ctx.LeftRight);
        _bendDirs[3] = new Vector2(ctx.Bottom, 0);
        _bendDirs[4] = new Vector2(ctx.Bottom, ctx.LeftRight);
        _bendDirs[5] = new Vector2(ctx.Top, ctx.LeftRight);
        return _bendDirs[(int)dir];
    }

    private void UpdateCurves(float dt)
    {
        var ctx = GameContext.Instance;
        _bendDirs[0] = new Vector2(ctx.Top, 0);
        _bendDirs[1] = new Vector2(ctx.Top, -ctx.LeftRight);
        _bendDirs[2] = new Vector2(ctx.Bottom, -ctx.LeftRight);
        _bendDirs[3] = new Vector2(ctx.Bottom, 0);
        _bendDirs[4] = new Vector2(ctx.Bottom, ctx.LeftRight);
        _bendDirs[5] = new Vector2(ctx.Top, ctx.LeftRight);

        _toBend = _bendDirs[(int)_toBendDir];
        if (GameContext.Instance.Bend == BendDir.Random)
        {
            if (_waitNextBend < -0.5f)
            {
                var b = _curBend.x;
                var l = _curBend.y;
                // The step scales with bee speed over 20: with CurVel 20 and BendSpeed 1 the full
                // offset is covered in about one second; at speed 10 it takes two.
                _curBend += GameContext.Instance.BendSpeed * Time.deltaTime * _toBendVel * _bee.CurVel / 20f;
                // A change of sign in the remaining gap on either axis means the step passed the
                // target, so the bend snaps to it.
                if (!Helper.IsEqual(Mathf.Sign(b - _toBend.x), Mathf.Sign(_curBend.x - _toBend.x), 0.001f)
                    || !Helper.IsEqual(Mathf.Sign(l - _toBend.y), Mathf.Sign(_curBend.y - _toBend.y), 0.001f))
                {
                    _curBend = _toBend;
                    _curBendDir = _toBendDir;
                    CalcNextBend();
                    // Pauses 1.5 to 3 seconds before moving toward the newly chosen target.
                    _waitNextBend = 1.5f + Random.Range(0f, 1.5f);
                }
                _curve.SetBend(_curBend);
            }
            else
            {
                _waitNextBend -= dt;
                if (_waitNextBend < 0f)
                {
                    // Resetting to -1 puts the state back below -0.5, so moving resumes next
                    // frame.
                    _waitNextBend = -1f;
                }
            }
        }
        else
        {
            // Fixed mode applies the chosen direction directly each frame.
            _curve.SetBend(_bendDirs[(int)GameContext.Instance.Bend]);
        }

        for (var i = 0; i < _siding.Count; i++)
        {
            // Siding scrolls by bee velocity only; EnvSpeed does not move it.
            _siding[i].Pos -= dt * _bee.CurVel;
        }

        // Subclasses move their content after the siding and before recycling.
        OnUpdateCurves(dt, _bee.CurVel);

        var pos = _siding[0].Pos;
        // The front chunk is recycled once it is past -90: at -90.5 with six chunks it moves to
        // -90.5 + 360 = 269.5 and goes to the back of the list.
        if (pos < -90)
        {
            // A chunk whose name no longer matches the current sample is swapped for a fresh clone
            // before reuse.
            if (_siding[0].name != _sideSample.name)
            {
                Object.Destroy(_siding[0].gameObject);
                _sideSample.Visible = true;
                _siding[0] = _sideSample.Clone<RoadChunk>();
                _sideSample.Visible = false;
                _siding[0].name = _sideSample.name;
            }
            _siding[0].Pos = pos + _siding.Count * 60;
            _siding[0].Randomize();
            _siding.Add(_siding[0]);
            _siding.RemoveAt(0);
        }
    }

    protected virtual void OnUpdateCurves(float dt, float vel)
    { }

    public void DoUpdate(float dt)
    {
        if (_curTime < -0.5f)
        {
            return;
        }
        // Both meters refill 0.01 per second; while active they drain 0.1 on top, so a full meter
        // lasts about 11 seconds before its flag is turned off.
        CurNitro += 0.01f * dt;
        CurNitro = Mathf.Clamp(CurNitro, 0f, 1f);
        CurBreak += 0.01f * dt;
        CurBreak = Mathf.Clamp(CurBreak, 0f, 1f);
        if (BeeController.Nitro)
        {
            CurNitro -= 0.1f * dt;
            if (CurNitro < 0)
            {
                CurNitro = 0;
                BeeController.Nitro = false;
            }
        }
        GameContext.Instance.NitroFx.SetActive(BeeController.Nitro);
        _bee.Sounds.SetPlaying("nitro", BeeController.Nitro);
        if (BeeController.Break)
        {
            CurBreak -= 0.1f * dt;
            if (CurBreak < 0)
            {
                CurBreak = 0;
                BeeController.Break = false;
            }
        }
        _bee.Sounds.SetPlaying("break", BeeController.Break);
        _bonuses.DoUpdate(dt);

        _bee.DoUpdate(dt);

        UpdateCurves(dt);
        _curTime += dt;
        // Distance uses bee speed plus EnvSpeed, so it can run ahead of the scrolled siding.
        _curDist += dt * (_bee.CurVel + EnvSpeed);
        _achievs.AddTime(dt);
        // Checked every frame while running.
        if (_curDist >= Level.Dist)
        {
            GameContext.Instance.GameFinish();
        }
    }

    public int CurDist
    {
        get { return Mathf.RoundToInt(_curDist); }
    }

    public virtual void CarsSoundPause(bool pause)
    {
        _bee.Sounds.SetPlaying("fly", !pause);
    }

    /// <summary>
    /// Destroys every siding chunk and empties the list; Setup calls it before building new ones.
    /// </summary>
    protected virtual void HideRoad()
    {
        for (var i = 0; i < _siding.Count; i++)
        {
            Object.Destroy(_siding[i].gameObject);
        }
        _siding.Clear();
    }

    public void GameOver()
    {
        _bee.Visible = false;
        _bee.GameOver();
        // Marks the session stopped so DoUpdate returns at once.
        _curTime = -1;
    }

    public BeeController Bee
    {
        get { return _bee; }
    }

    public BonusController Bonuses
    {
        get { return _bonuses; }
    }

    public int GetBeeSpeed()
    {
        return Mathf.RoundToInt(_bee.CurVel);
    }

    public int GetLevelMode()
    {
        return Level.Mode;
    }

    public int GetDodgeScores()
    {
        return Mathf.RoundToInt(_bee.GetDodgeScore());
    }

    public void TakeCoin()
    {
        GameData.TakedCoins++;
        _achievs.TakeCoin();
    }

    public void TakeStar()
    {
        GameData.TakedStars++;
    }

    public void TakeNitro()
    {
        // Bonus duration counts as percent of the meter: a duration of 25 adds 0.25, then the
        // value is clamped to 1.
        CurNitro += DataStorage.Params.GetBonus(BonusType.Nitro).Duration / 100f;
        CurNitro = Mathf.Clamp(CurNitro, 0f, 1f);
    }

    public void TakeBreak()
    {
        CurBreak += DataStorage.Params.GetBonus(BonusType.Break).Duration / 100f;
        CurBreak = Mathf.Clamp(CurBreak, 0f, 1f);
    }

    /// <summary>
    /// The base runner scores no dodges; subclasses override it.
    /// </summary>
    public virtual float TakeDodge(float val, CarType car)
    {
        return 0f;
    }

    public virtual KeyValuePair<float, CarType> GetDodge()
    {
        // Sentinel meaning no dodge is waiting.
        return new KeyValuePair<float, CarType>(-1, CarType.Default);
    }

    public float GetNitro()
    {
        return CurNitro;
    }

    public float GetBreak()
    {
        return CurBreak;
    }

    public float GetDist()
    {
        // Progress through the level as 0..1, e.g. 500 of 1000 gives 0.5; clamped so it stays at 1
        // past the end.
        var res = _curDist / Level.Dist;
        res = Mathf.Clamp(res, 0f, 1f);
        return res;
    }

    public int GetCurTime()
    {
        return Mathf.RoundToInt(_curTime);
    }

    public AchievController Achiev
    {
        get { return _achievs; }
    }
}
