/*
 * Holds the player's saved state and the rules that change it. The constructor creates three
 * survival and three arcade task slots; UpdateTasks fills empty ones from TasksStorage, and Load
 * overwrites them by position. Score records are made on the first lookup of a mode or mission
 * name, so even reading a score adds an entry that Save then writes. Load reads back exactly the
 * keys Save writes, under the WanterName "player": balances and flags as members, and flyers,
 * scores and tasks as arrays.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using utils;

/// <summary>
/// Everything the player owns and has done: balances, flyers and upgrades, scores, task slots and
/// flags. Saved under "player".
/// </summary>
internal class PlayerModel : IWantSave
{
    /// <summary>
    /// Slot count for each task list; Load indexes saved tasks into these slots, so they must exist
    /// before Load runs.
    /// </summary>
    private const int TaskSlots = 3;

    public int Coins;
    public int Jems;
    /// <summary>
    /// Index of the current flyer in DataStorage.Flyers.
    /// </summary>
    public int Flyer;
    /// <summary>
    /// Facebook user id; empty until the player logs in.
    /// </summary>
    public string Vid = string.Empty;
    public string Name = string.Empty;

    public bool IsLeft;
    public bool AskControll = true;
    public bool ShowTapJoy = true;
    public bool OffAdv;

    public int TaskCounter;
    public int ALevelStars;

    public List<UserTask> Tasks = new List<UserTask>();
    public List<UserArcadeTask> ArcadeTasks = new List<UserArcadeTask>();
    public List<UserFlyer> Bugs = new List<UserFlyer>();

    private readonly Dictionary<string, LevelScores> _scores = new Dictionary<string, LevelScores>();
    private readonly Dictionary<string, ALevelScores> _aScores = new Dictionary<string, ALevelScores>();

    public PlayerModel()
    {
        WanterName = "player";
        for (var i = 0; i < TaskSlots; i++)
        {
            Tasks.Add(new UserTask());
            ArcadeTasks.Add(new UserArcadeTask());
        }
    }

    /// <summary>
    /// A positive val adds and a negative one takes away; every type but Coin goes to Jems. place
    /// does not change the result.
    /// </summary>
    public void GainReward(ResType type, int val, ResPlace place)
    {
        if (type == ResType.Coin)
            Coins += val;
        else
            Jems += val;
    }

    /// <summary>
    /// Spending is GainReward with val negated, e.g. paying 50 coins from 120 leaves 70; the
    /// balance is not compared with the price first.
    /// </summary>
    public void Pay(ResType type, int val, ResPlace place, string item)
    {
        GainReward(type, -val, place);
    }

    /// <summary>
    /// Takes the flyer's price in coins and adds it to the owned flyers.
    /// </summary>
    public void BuyBug(string id)
    {
        // The price is read from DataStorage.Bugs by id before the flyer joins the owned list.
        Pay(ResType.Coin, DataStorage.Bugs[id].price, ResPlace.Store, id);
        Bugs.Add(new UserFlyer { Id = id });
    }

    /// <summary>
    /// Raises upgrade idx of an owned flyer and returns its new level.
    /// </summary>
    public int BuyUpgrade(string flyerId, int idx)
    {
        // First throws when the player owns no flyer with that id.
        var bug = Bugs.First(x => x.Id == flyerId);
        bug.Ups[idx]++;
        // UpdateParams runs after the increment, so it sees the new level.
        bug.UpdateParams();
        return bug.Ups[idx];
    }

    public LevelScores GetScores(string mode)
    {
        LevelScores scores;
        // A mode with no record gets an empty one, which is stored and so written by the next
        // Save.
        if (!_scores.TryGetValue(mode, out scores))
        {
            scores = new LevelScores();
            _scores.Add(mode, scores);
        }
        return scores;
    }

    /// <summary>
    /// Keeps the better score with its run's looses, coins and blocks; a completed achievement
    /// stays completed.
    /// </summary>
    public void SaveScores(string mode, int scores, float achiev, bool complete, int looses, int coins, int blocks = 0)
    {
        var rec = GetScores(mode);
        // Ties also replace the record: with a best of 300, a new run of 300 brings in its own
        // looses, coins and blocks.
        if (scores >= rec.Scores)
        {
            rec.Scores = scores;
            rec.Loose = looses;
            rec.Coins = coins;
            rec.Blocks = blocks;
        }
        // Achiev comes from every run, even a lower-scoring one, while IsComplete only ever goes
        // from false to true.
        rec.Achiev = achiev;
        rec.IsComplete |= complete;
    }

    public LevelScores GetScoresForTop()
    {
        return GetScores("arcade");
    }

    public ALevelScores GetAScores(string mission)
    {
        ALevelScores scores;
        if (!_aScores.TryGetValue(mission, out scores))
        {
            scores = new ALevelScores();
            _aScores.Add(mission, scores);
        }
        return scores;
    }

    public void SaveAScores(string mission, int stars)
    {
        var rec = GetAScores(mission);
        // Stars only rise: a 1-star run after a 3-star record keeps 3.
        rec.Scores = Mathf.Max(rec.Scores, stars);
    }

    /// <summary>
    /// Counts every star threshold the missions' best runs have reached.
    /// </summary>
    public void UpdateALevelStarsVal()
    {
        // Example: with thresholds 10, 20 and 30, a best of 25 adds 2.
        ALevelStars = 0;
        foreach (var level in ALevelStorage.Levels)
        {
            var stars = GetAScores(level.Name).Scores;
            if (stars >= level.Star1) ALevelStars++;
            if (stars >= level.Star2) ALevelStars++;
            if (stars >= level.Star3) ALevelStars++;
        }
    }

    /// <summary>
    /// Gives each empty slot whose wait is over a random task from the pool: survival tasks to
    /// Tasks, arcade tasks to ArcadeTasks.
    /// </summary>
    public void UpdateTasks()
    {
        foreach (var task in Tasks)
        {
            // A slot is skipped while it holds a task or while its Timer, a time stamp, is still
            // after Helper.TimeStamp.
            if (task.Type != TaskType.None || task.Timer > Helper.TimeStamp)
                continue;
            // The int Random.Range excludes its max, so any pool entry can be drawn; fields are
            // copied into the slot, so progress never touches the pool entry.
            var model = TasksStorage.Tasks[Random.Range(0, TasksStorage.Tasks.Count)];
            task.Type = model.Type;
            task.Value = model.Value;
            task.Reward = model.Reward;
            task.Progress = 0;
            task.Timer = 0;
        }
        foreach (var task in ArcadeTasks)
        {
            if (task.Task.Type != ArcadeTaskType.None || task.Timer > Helper.TimeStamp)
                continue;
            task.Task = TasksStorage.ArcadeTasks[Random.Range(0, TasksStorage.ArcadeTasks.Count)];
            task.IsComplete = false;
            task.Timer = 0;
        }
    }

    public void SetName(string name)
    {
        Name = name;
    }

    /// <summary>
    /// A logged-in player's best score goes to the leaderboard with the login command.
    /// </summary>
    public void SyncScores()
    {
        // Only a player with a Facebook id sends anything.
        if (!string.IsNullOrEmpty(Vid))
        {
            new CmdLogin().DoIt();
        }
    }

    public override void Load(JSONNode data)
    {
        // Nothing stored yet: a new player keeps the defaults.
        if (data["coins"] == null)
            return;

        // These defaults apply only to a save that has coins but lacks a later key.
        Coins = data.GetInt("coins", 0);
        Jems = data.GetInt("jems", 0);
        Flyer = data.GetInt("flyer", 0);
        Vid = data.GetKey("vid", string.Empty);
        Name = data.GetKey("name", string.Empty);
        IsLeft = data.GetBool("left", false);
        AskControll = data.GetBool("ask_control", true);
        ShowTapJoy = data.GetBool("show_tapjoy", true);
        OffAdv = data.GetBool("off_adv", false);
        TaskCounter = data.GetInt("task_counter", 0);

        // Lists and dictionaries are cleared first, so a second Load replaces entries instead of
        // appending.
        Bugs.Clear();
        var ar = data.GetArray("bugs");
        for (var i = 0; i < ar.Count; i++)
        {
            var bug = new UserFlyer();
            bug.Load(ar[i]);
            Bugs.Add(bug);
        }

        _scores.Clear();
        ar = data.GetArray("scores");
        for (var i = 0; i < ar.Count; i++)
        {
            // Each saved record names its mode; GetScores recreates the entry and the record's own
            // Load fills it.
            GetScores(ar[i].GetKey("mode", string.Empty)).Load(ar[i]);
        }

        _aScores.Clear();
        ar = data.GetArray("ascores");
        for (var i = 0; i < ar.Count; i++)
        {
            GetAScores(ar[i].GetKey("mission", string.Empty)).Load(ar[i]);
        }

        // Tasks are not cleared: saved slots overwrite the constructor's slots by position, and
        // slots past the end of the saved array keep their current state.
        ar = data.GetArray("tasks");
        for (var i = 0; i < ar.Count; i++)
        {
            Tasks[i].Load(ar[i]);
        }

        ar = data.GetArray("arcade_tasks");
        for (var i = 0; i < ar.Count; i++)
        {
            ArcadeTasks[i].Load(ar[i]);
        }
    }

    public override void Save(JSONNode data)
    {
        // Each key must match the one Load reads, e.g. IsLeft is stored as "left".
        data.Add("coins", Coins);
        data.Add("jems", Jems);
        data.Add("flyer", Flyer);
        data.Add("vid", Vid);
        data.Add("name", Name);
        data.Add("left", IsLeft);
        data.Add("ask_control", AskControll);
        data.Add("show_tapjoy", ShowTapJoy);
        data.Add("off_adv", OffAdv);
        data.Add("task_counter", TaskCounter);

        var ar = new JSONArray();
        foreach (var bug in Bugs)
        {
            ar.Add(bug.Save());
        }
        data.Add("bugs", ar);

        ar = new JSONArray();
        // The dictionary key is written into each record as "mode", the member Load reads it back
        // from.
        foreach (var pair in _scores)
        {
            var node = pair.Value.Save();
            node.Add("mode", pair.Key);
            ar.Add(node);
        }
        data.Add("scores", ar);

        ar = new JSONArray();
        foreach (var pair in _aScores)
        {
            var node = pair.Value.Save();
            node.Add("mission", pair.Key);
            ar.Add(node);
        }
        data.Add("ascores", ar);

        ar = new JSONArray();
        foreach (var task in Tasks)
        {
            ar.Add(task.Save());
        }
        data.Add("tasks", ar);

        ar = new JSONArray();
        foreach (var task in ArcadeTasks)
        {
            ar.Add(task.Save());
        }
        data.Add("arcade_tasks", ar);
    }
}
