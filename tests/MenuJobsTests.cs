/*
 * Drives a running game through the GameRun harness with text commands (waits, clicks, mouse and
 * key events), then checks menus, saves and server-fed screens in two ways: by reading the
 * returned screen text and by reaching into live objects through reflection. The private helpers
 * Of, Do and SetOf read member paths, call methods by name and argument count, and write public
 * fields, so the game's types are only ever reached through strings. Each test builds its own
 * GameRun in a using block. Job02 alone opens a second run on the first run's data path, to check
 * that the save survives a restart.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 1-5, 12, 19, 21-23: loading, saving, the menu screens.</summary>
public class MenuJobsTests
{
    /// <summary>Follows a member path from an object; a number picks a list element.</summary>
    private static object Of(object o, string path)
    {
        // Each dot-separated segment is resolved against the value the previous one produced. A
        // segment that parses as an int indexes that value as an IList; any other segment reads a
        // property, or else a field, of that name. For example "Tasks.0.Type" reads Tasks, takes
        // element 0, then reads its Type.
        foreach (var name in path.Split('.'))
        {
            var t = o.GetType();
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            // GetProperty and GetField with NonPublic do not see private members declared on a
            // base class, so the loop climbs BaseType until the name is declared there. A name
            // declared nowhere runs t to null and the next lookup throws.
            while (!int.TryParse(name, out _) && t.GetProperty(name, flags) == null && t.GetField(name, flags) == null)
                t = t.BaseType;
            o = int.TryParse(name, out var i) ? ((IList)o)[i]
                : t.GetProperty(name, flags)?.GetValue(o) ?? t.GetField(name, flags).GetValue(o);
        }
        return o;
    }

    private static object Do(object o, string method, params object[] args)
    {
        // Only the name and the argument count pick the method, so between two overloads of equal
        // arity the first one GetMethods returns is called. Properties are reached by their
        // accessor names, as with get_Item for an indexer.
        return o.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(o, args);
    }

    private static void SetOf(object o, string field, object value)
    {
        // GetField without binding flags finds public fields only, so a private field or an
        // unknown name gives null and SetValue then throws.
        o.GetType().GetField(field).SetValue(o, value);
    }

    private static float Screen(GameRun g, string path)
    {
        // The cast unboxes, so the path must end at a float member of the current screen.
        return (float)Of(g.Get("ScreenManager", "CurManager.CurScreen"), path);
    }

    [Fact]
    public void Job01_StartLoadsEverythingAndOpensMenu()
    {
        using var g = new GameRun();
        Assert.StartsWith("screen: menu", g.Run("wait 3", "screen"));
        Assert.Equal("Bee", g.Call("Lang", "Get", "flyer_bee0"));
        Assert.True((int)g.Get("DataStorage", "Params.TaskSpeedupPrice") > 0);
        // The path doubles as the assert message, so a failure names the collection that came out
        // empty.
        foreach (var (type, path) in new[] { ("TasksStorage", "ArcadeTasks.Count"), ("LevelStorage", "Sets.Count"),
                     ("ALevelStorage", "Levels.Count"), ("CarStorage", "_cars.Count") })
            Assert.True((int)g.Get(type, path) > 0, path);
        Assert.NotEqual("None", Of(g.Get("DataStorage", "Player"), "Tasks.0.Type").ToString());
        Assert.Equal(9, (int)g.Get("DataStorage", "Bugs.Count"));
        Assert.Equal(8, (int)g.Get("DataStorage", "Inapps.Count"));
        var bugs = (IList)g.Get("DataStorage", "Player.Bugs");
        Assert.Equal("bee0", Of(bugs, "0.Id"));
        Assert.Single(bugs);
    }

    [Fact]
    public void Job02_SaveComesBackAfterRestart()
    {
        string path;
        // The first run changes options through the screens and edits the player by reflection. It
        // then saves explicitly with Saver.DoSave before the run is disposed.
        using (var g = new GameRun())
        {
            path = g.DataPath;
            g.Run("wait 3", "click btn_options", "click music_on", "click sound_on", "click notification",
                "click btn_lang", "wait 1", "click btn_ru", "wait 1");
            var p = g.Get("DataStorage", "Player");
            SetOf(p, "Coins", 5000);
            SetOf(p, "Jems", 77);
            SetOf(p, "IsLeft", true);
            SetOf(p, "AskControll", false);
            Do(p, "BuyBug", "bug0");
            Do(p, "BuyUpgrade", "bug0", 2);
            Do(p, "SaveScores", "level_1", 120, 4f, true, 1, 9, 0);
            SetOf(Of(p, "Tasks.0"), "Progress", 42);
            Do(g.Get("TutorManager", "Instance"), "SetFinished", Enum.Parse(g.Type("Tutor"), "Attack"));
            g.Call("Saver", "DoSave");
        }
        // The same data path is reused, so this run must read back what the first run wrote.
        using (var g = new GameRun(dataPath: path))
        {
            var p = g.Get("DataStorage", "Player");
            g.Run("wait 3");
            int coins = (int)Of(p, "Coins");
            // BuyBug was called after Coins was set to 5000, so the expected coins are 5000 minus
            // bug0's price as listed in DataStorage.Bugs.
            Assert.Equal((5000 - (int)Of(Do(g.Get("DataStorage", "Bugs"), "get_Item", "bug0"), "price"), 77, true, false),
                (coins, (int)Of(p, "Jems"), (bool)Of(p, "IsLeft"), (bool)Of(p, "AskControll")));
            Assert.Equal(new[] { "bee0", "bug0" }, ((IList)Of(p, "Bugs")).Cast<object>().Select(b => Of(b, "Id")));
            // bug0 sits at index 1 because bee0, owned from the start, stays first;
            // BuyUpgrade("bug0", 2) must have raised slot 2 of its Ups to 1.
            Assert.Equal(1, ((int[])Of(p, "Bugs.1.Ups"))[2]);
            var s = Do(p, "GetScores", "level_1");
            // Of the seven SaveScores arguments, these checks tie 120 to Scores, 4f to Achiev,
            // true to IsComplete and the sixth, 9, to Coins; the values 1 and 0 are not read back.
            Assert.Equal((120, 4f, true, 9), ((int)Of(s, "Scores"), (float)Of(s, "Achiev"), (bool)Of(s, "IsComplete"), (int)Of(s, "Coins")));
            Assert.Equal(42, (int)Of(p, "Tasks.0.Progress"));
            Assert.True((bool)Do(g.Get("TutorManager", "Instance"), "IsTutorComplete", Enum.Parse(g.Type("Tutor"), "Attack")));
            // The options clicked in the first run must come back as the off state of both sound
            // buttons, Russian language text and notifications turned off.
            var options = g.Run("click btn_options", "screen");
            Assert.Contains("music_off", options);
            Assert.Contains("sound_off", options);
            Assert.Contains("txt_lang \"Русский\"", options);
            Assert.False((bool)g.Get("Options", "Instance.NotifsOn"));
        }
    }

    [Fact]
    public void Job03_MenuShowsCountsLinksAndQuitsOnEscape()
    {
        using var g = new GameRun();
        var menu = g.Run("wait 3", "screen");
        Assert.Contains("txt_datchik \"1.0\"", menu);
        Assert.DoesNotContain("txt_best_score", menu);
        Assert.Contains("txt_task_col \"0\"", menu);
        var p = g.Get("DataStorage", "Player");
        // A stored arcade score of 700 must make the best-score text appear. A huge Progress on
        // task 1 must raise txt_task_col from 0 to 1.
        Do(p, "SaveScores", "arcade", 700, 0f, false, 0, 0, 0);
        SetOf(Of(p, "Tasks.1"), "Progress", 100000);
        // Every menu button must open its screen and btn_back must return to the menu, so the
        // later checks run on a menu that has been reopened nine times.
        foreach (var (btn, screen) in new[] { ("btn_play", "map"), ("btn_tasks", "task"), ("btn_shop", "shop"),
                     ("btn_options", "options"), ("btn_top", "top"), ("btn_about", "about"), ("btn_news", "news"),
                     ("btn_coin", "bank_coin"), ("btn_jem", "bank_jem") })
        {
            Assert.StartsWith("screen: " + screen, g.Run("click " + btn, "wait 1", "screen"));
            g.Run("click btn_back", "wait 1");
        }
        menu = g.Screen();
        Assert.StartsWith("screen: menu", menu);
        Assert.Contains("txt_best_score \"Best: 700\"", menu);
        Assert.Contains("txt_task_col \"1\"", menu);
        Assert.Contains("OpenURL: http://studio.example", g.Printed("click btn_solmerex"));
        // On the menu, Escape is expected to set the host's quit request rather than open another
        // screen.
        g.Run("key Escape down");
        Assert.True((bool)g.Get("UnityEngine.Host", "QuitRequested"));
    }

    [Fact]
    public void Job04_MapDragsSnapsAndStartsSurvival()
    {
        using var g = new GameRun();
        g.Run("wait 3", "click btn_play", "wait 1");
        // The near layer's x is taken before dragging. The drag from 900 to 400 must move it left
        // by more than 50 units and push the far layer below zero.
        float near = Screen(g, "_near.localPosition.x");
        g.Run("mouse 900 300 down", "mouse 700 300 down", "mouse 400 300 down");
        Assert.True(Screen(g, "_near.localPosition.x") < near - 50);
        Assert.True(Screen(g, "_far.localPosition.x") < 0);
        // After release and a wait, the map must have snapped so that set 1 is selected and its
        // picture lies within 15 units of x 0.
        g.Run("mouse 400 300 up", "wait 2");
        Assert.Equal(1, (int)g.Get("ScreenManager", "CurManager.CurScreen._selSet"));
        Assert.InRange(Screen(g, "_mapPics.1.transform.localPosition.x"), -15f, 15f);
        g.Run("click btn_survival0", "wait 3");
        Assert.True((bool)g.Get("GameData", "IsSurvive"));
        Assert.Equal(-1, (int)g.Get("GameData", "Set"));
        // A game line indented two spaces in the screen text is taken as the sign that play has
        // started.
        Assert.Contains("  game\n", g.Screen());
    }

    [Fact]
    public void Job05_LevelListLocksStarsAchievementAndPlay()
    {
        using var g = new GameRun();
        g.Run("wait 3");
        Do(g.Get("DataStorage", "Player"), "SaveScores", "level_1", 200, 4f, false, 0, 0, 0);
        var list = g.Run("click btn_play", "wait 1", "click btn_play0", "wait 1", "screen");
        // Splitting on item(Clone) and dropping the text before the first match gives one chunk
        // per level entry, and four are expected.
        var items = Regex.Split(list, "item\\(Clone\\)").Skip(1).ToArray();
        Assert.Equal(4, items.Length);
        Assert.Contains("txt_val_score \"200\"", items[0]);
        Assert.Contains("txt_achiv \"4/10\"", items[0]);
        Assert.Contains("star2 fill=0.33", items[0]);
        Assert.DoesNotContain("star1 ", items[0]);
        // The level after the scored one must be open but unstarred, and the third must show a
        // lock and no play button.
        Assert.Contains("star0 (image off)", items[1]);
        Assert.Contains("btn_play [button]", items[1]);
        Assert.Contains("lock\n", items[2]);
        Assert.DoesNotContain("btn_play", items[2]);
        // The achievement button opens a dialog with the goal text. btn_ok must close it before
        // btn_play starts level 1 in normal mode.
        Assert.Contains("txt_desc \"Dodge 5 cars\"", g.Run("click btn_achiv", "wait 1", "screen"));
        g.Run("click btn_ok", "wait 1", "click btn_play", "wait 3");
        Assert.Equal((1, false), ((int)g.Get("GameData", "Level"), (bool)g.Get("GameData", "IsSurvive")));
        Assert.Contains("  game\n", g.Screen());
    }

    [Fact]
    public void Job12_ArcadeMapShowsProgressAndPlays()
    {
        // A returning arcade player: controls chosen, hints and tutorial seen, a best score, mission 1 done.
        var path = Directory.CreateTempSubdirectory("runner-test").FullName;
        // The save is written before the run starts, so the game loads as a returning player with
        // no coins, an arcade best of 900 and one arcade mission entry.
        File.WriteAllText(Path.Combine(path, "save.json"), "{\"player\": {\"coins\": 0, \"ask_control\": false, " +
            "\"show_tapjoy\": false, \"bugs\": [], \"tasks\": [], \"arcade_tasks\": [], \"scores\": [{\"mode\": \"arcade\", \"scores\": 900}], " +
            "\"ascores\": [{\"mission\": \"1\", \"scores\": 1}]}, \"tutor\": {\"Attack\": true}}");
        using var g = new GameRun("arcade", path);
        // The run starts in play, so the test leaves through pause and home before it opens the
        // map.
        var map = g.Run("wait 3", "click btn_pause", "wait 1", "click btn_home", "wait 4", "click btn_play", "wait 1", "screen");
        Assert.StartsWith("screen: map", map);
        Assert.Contains("txt_best_score \"Best: 900\"", map);
        Assert.Contains("txt_progress \"33%\"", map);
        Assert.Contains("txt_task_col \"3\"", map);
        g.Run("click arcade", "wait 3");
        // Starting arcade from the map must leave ArcadeTask null while the score text shows on
        // screen.
        Assert.Null(g.Get("GameData", "ArcadeTask"));
        Assert.Contains("txt_score", g.Screen());
    }

    [Fact]
    public void Job19_OptionsToggleSaveLanguageAndFacebook()
    {
        using var g = new GameRun();
        Assert.Contains("music_on", g.Run("wait 3", "click btn_options", "wait 1", "screen"));
        var s = g.Run("click music_on", "click sound_on", "click notification", "click btn_lang", "wait 1", "click btn_ru", "wait 1", "screen");
        Assert.Contains("music_off", s);
        Assert.Contains("sound_off", s);
        Assert.Contains("txt_lang \"Русский\"", s);
        // The file is read with no explicit save call, so the option changes alone must have
        // written it.
        var saved = File.ReadAllText(Path.Combine(g.DataPath, "save.json"));
        // The regex needs these four keys in this order, separated only by commas and whitespace.
        Assert.Matches("\"sound\": false,\\s*\"music\": false,\\s*\"notifs\": false,\\s*\"lang\": \"Russian\"", saved);
        // Login and logout must swap which of the two buttons is shown.
        Assert.Contains("btn_fb_logout", g.Run("click btn_fb_login", "wait 1", "screen"));
        Assert.Contains("btn_fb_login", g.Run("click btn_fb_logout", "wait 1", "screen"));
    }

    [Fact]
    public void Job21_LeaderboardLogsInSendsScoresAndHighlightsOwnRow()
    {
        using var g = new GameRun();
        g.Run("wait 3");
        Do(g.Get("DataStorage", "Player"), "SaveScores", "arcade", 1000, 0f, false, 0, 0, 0);
        Assert.Contains("btn_facebook [button]", g.Run("click btn_top", "wait 2", "screen"));
        var top = g.Run("click btn_facebook", "wait 2", "screen");
        // The ratings are collected in screen order, so equality with their descending sort proves
        // the board is already ordered from highest to lowest.
        var ratings = Regex.Matches(top, "txt_rating \"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        Assert.Equal(ratings.OrderByDescending(x => x), ratings);
        var own = top.Substring(top.IndexOf("player_select"));
        // From player_select on, a line ending in select must sit three lines above the local
        // player's name. That row's rating must have at least four digits, in line with the saved
        // 1000.
        Assert.Matches("select\n.*\n.*\n\\s*txt_name \"Local Player\"\n\\s*txt_rating \"\\d{4,}\"", own);
        // A normalized position below 1 means the list is no longer scrolled to its top.
        Assert.True(Screen(g, "_scroller.verticalNormalizedPosition") < 1);
        Assert.Contains("btn_facebook_logout", top);
        // Logging out must clear the login state and return to the menu.
        g.Run("click btn_facebook_logout", "wait 1");
        Assert.False((bool)g.Get("Facebook.Unity.FB", "IsLoggedIn"));
        Assert.StartsWith("screen: menu", g.Screen());
    }

    [Fact]
    public void Job22_AboutListsServerGamesAndOpensLinks()
    {
        using var g = new GameRun();
        // Three game icons are expected from the server list, and each link button must print an
        // OpenURL line.
        Assert.Equal(3, Regex.Matches(g.Run("wait 3", "click btn_about", "wait 1", "screen"), "ico_game").Count);
        var urls = g.Printed("click ico_game", "click btn_mail", "click btn_www");
        Assert.Contains("OpenURL: https://games.example/pond", urls);
        Assert.Contains("OpenURL: mailto:contact@solmerex.example", urls);
        Assert.Contains("OpenURL: http://solmerex.example", urls);
    }

    [Fact]
    public void Job23_NewsShowsTheServersList()
    {
        using var g = new GameRun();
        var news = g.Run("wait 3", "click btn_news", "wait 1", "screen");
        Assert.Contains("txt_caption \"Spring Cup\"", news);
        Assert.Contains("txt_desc \"The dragonfly is in the shop.\"", news);
        Assert.Contains("OpenURL: https://games.example/shop", g.Printed("click btn_play"));
        // Switching to Russian and reopening news must show the same entry in Russian, so the text
        // follows the chosen language.
        var russian = g.Run("click btn_back", "wait 1", "click btn_options", "click btn_lang", "wait 1", "click btn_ru", "wait 1",
            "click btn_back", "wait 1", "click btn_news", "wait 1", "screen");
        Assert.Contains("txt_desc \"Стрекоза уже в магазине.\"", russian);
    }

    [Fact]
    public void WithoutTheServerTheGameStillLoadsAndKeepsItsDefaults()
    {
        using var g = new GameRun();
        // Game.Stop is called before the first wait, and the menu must still load. The about link
        // then falls back to a non-server address, and no leaderboard users are loaded.
        g.Call("Game", "Stop");
        Assert.StartsWith("screen: menu", g.Run("wait 3", "screen"));
        var about = g.Printed("click btn_about", "wait 1", "click ico_game");
        Assert.Contains("OpenURL: ", about);
        Assert.DoesNotContain("games.example", about);
        Assert.Empty((IList)g.Get("FacebookData", "Users"));
    }
}
