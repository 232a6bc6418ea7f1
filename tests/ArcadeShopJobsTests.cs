using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Jobs 11 and 13 to 18: arcade free play, missions, tasks, the arcade task run, the flyer shop,
/// upgrades and the banks, played through the example's typed commands.
/// </summary>
public class ArcadeShopJobsTests
{
    /// <summary>A first race asks the control side, shows the joystick hint, then the tutorial.</summary>
    private static readonly string[] FirstRace =
    {
        "wait 2", "click btn_control_left", "click btn_ok", "wait 4", "click btn_next",
        "wait 0.5", "click btn_next", "wait 0.5", "click btn_next", "wait 0.5", "click btn_next", "wait 0.5"
    };

    /// <summary>From the arcade race to the arcade run mode's menu.</summary>
    private static readonly string[] ToMenu = { "click btn_pause", "click btn_home", "wait 2" };

    /// <summary>Steering left this long leaves the flyer at x -2.4, in the lane of the cars at -3.</summary>
    private static readonly string[] SteerLeft = { "key LeftArrow down", "wait 0.5", "key LeftArrow up" };

    private static int Player(GameRun g, string member)
    {
        return (int)g.Get("DataStorage", "Player." + member);
    }

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field).SetValue(target, value);
    }

    [Fact]
    public void ArcadeFreePlayScoresBlocksAndEndsInBestOrResult()
    {
        using var g = new GameRun("arcade");
        g.Run(FirstRace);
        // Free play steers only sideways: in the right lane the blocks pass and score, then a car ends the run.
        g.Run("key RightArrow down", "wait 0.5", "key RightArrow up", "key UpArrow down", "wait 0.5", "key UpArrow up");
        Assert.Equal(0f, g.Get("PlayerLoader", "Loader.View.transform.position.y"));
        var s = g.Run("wait 4", "screen");
        Assert.DoesNotContain("txt_score \"0\"", s);
        s = g.Run("wait 10", "screen");
        Assert.Contains("node_end", s);
        s = g.Run("click btn_retry", "screen");
        var best = Regex.Match(s, "txt_best_scores_val \"([1-9]\\d*)\"").Groups[1].Value;
        Assert.Contains("\"scores\": " + best + ",", File.ReadAllText(Path.Combine(g.DataPath, "save.json")));
        s = g.Run("click btn_hide_best", "screen");
        Assert.DoesNotContain("node_best", s);
        Assert.Contains("txt_scores_val \"" + best + "\"", s);
        // The video pays one coin a block passed, on top of the run's coins paid already.
        var blocks = int.Parse(Regex.Match(s, "txt_reward \"\\+(\\d+)\"").Groups[1].Value);
        var coins = Player(g, "Coins");
        Assert.Contains("txt_coin_val \"" + (coins + blocks) + "\"", g.Run("click btn_reward", "wait 1", "screen"));
        Assert.Equal(coins + blocks, Player(g, "Coins"));
        Assert.Contains("txt_score \"0\"", g.Run("click btn_restart", "wait 1", "screen"));
        // A worse run goes straight to the result.
        s = g.Run("wait 10", "click btn_retry", "screen");
        Assert.Contains("txt_scores_val \"0\"", s);
        Assert.DoesNotContain("node_best", s);
        Assert.Contains("txt_best_score \"Best: " + best + "\"", g.Run("click btn_home", "wait 2", "screen"));
    }

    [Fact]
    public void MissionsUnlockInTurnAndPayTheirRewardOnce()
    {
        using var g = new GameRun("arcade");
        g.Run(FirstRace);
        g.Run(ToMenu);
        var s = g.Run("click btn_play", "click btn_missions", "screen");
        Assert.Matches("current\\s+reward\\s+stars\\s+number\\s+txt_number \"1\"\\s+btn_play", s);
        Assert.Matches("txt_number \"2\"\\s+lock\\b", s);
        Assert.Matches("txt_number \"3\"\\s+required\\s+txt_stars_val \"3\"", s);
        // A crash ends a mission too, with the one star every finished mission counts.
        g.Run("click btn_play", "wait 1");
        g.Run(SteerLeft);
        s = g.Run("wait 20", "click btn_mission_end", "screen");
        Assert.Matches("star0\\s+star1 \\(image off\\)", s);
        s = g.Run("click btn_home", "wait 2", "screen");
        Assert.Matches("unlock\\s+reward\\s+stars\\s+star0\\s+star1 \\(image off\\)\\s+star2 \\(image off\\)\\s+txt_progress \"20%\"\\s+number\\s+txt_number \"1\"", s);
        Assert.Matches("current\\s+reward\\s+reward\\s+coins\\s+txt_res_coin_val \"100\"", s);
        g.Run("click btn_play", "wait 1");
        g.Run(SteerLeft);
        s = g.Run("wait 20", "click btn_mission_end", "click btn_restart", "screen");
        Assert.Contains("txt_reward_coin \"+100\"", s);
        Assert.Equal(100, Player(g, "Coins"));
        // Two stars are short of the three mission 3 asks, so the topmost play is mission 2's.
        s = g.Run("click btn_next", "wait 2", "screen");
        Assert.Matches("txt_number \"3\"\\s+required", s);
        s = g.Run("click btn_play", "wait 120", "screen");
        Assert.Matches("star1\\s+star2 \\(image off\\)", s);
        Assert.Contains("screen: missions", g.Run("click btn_restart", "wait 2", "screen"));
        Assert.InRange(Player(g, "Coins"), 101, 199);
        // A task run after a mission is the task's own: its crash opens the task's lose popup.
        g.Run("click btn_back", "wait 1", "click btn_tasks", "click btn_play", "wait 1");
        g.Run(SteerLeft);
        Assert.Contains("node_end_task", g.Run("wait 20", "screen"));
    }

    [Fact]
    public void TasksAreDeletedSpedUpRenewedAndRewarded()
    {
        using var g = new GameRun("menu");
        var s = g.Run("wait 3", "click btn_tasks", "screen");
        Assert.Contains("txt_progress \"0/3000\"", s);
        s = g.Run("click btn_close", "click btn_delete", "wait 0.1", "screen");
        Assert.Matches("fon_lock\\s+txt_time \"00:(30:00|29:5\\d)\"", s);
        Assert.Contains("txt_val \"50\"", g.Run("click btn_get", "screen"));
        // Coins for a video, then the speed-up after the confirm message.
        g.Run("click btn_later", "click btn_coin", "click btn_buy0", "wait 1", "click btn_back");
        Assert.Contains("Get a new task now for coins?", g.Run("click btn_get", "screen"));
        s = g.Run("click btn_yes", "screen");
        Assert.Equal(0, Player(g, "Coins"));
        Assert.DoesNotContain("fon_lock", s);
        // When the wait of a deleted task ends, the slot gets a new task.
        g.Run("click btn_close", "click btn_delete", "wait 0.1");
        var tasks = (IList)g.Get("DataStorage", "Player.Tasks");
        Set(tasks[2], "Timer", 0L);
        Assert.DoesNotContain("fon_lock", g.Run("wait 0.1", "screen"));
        // A task whose progress reached its value pays its jems.
        Set(tasks[0], "Progress", 1000);
        s = g.Run("click btn_back", "click btn_tasks", "screen");
        Assert.Contains("txt_progress_complete \"1000/1000\"", s);
        Assert.Contains("txt_reward_jem \"+3\"", g.Run("click btn_get", "screen"));
        Assert.Equal(3, Player(g, "Jems"));
        Assert.Matches("txt_time \"0(4:00:00|3:59:5\\d)\"", g.Run("click btn_next", "wait 0.1", "screen"));
    }

    [Fact]
    public void ArcadeTaskRunCountsProgressRestartsAndPaysOnWin()
    {
        // With seed 2 the last arcade task is "dodge 10 cars" on a road with a free middle lane.
        using var g = new GameRun("arcade", seed: 2);
        g.Run(FirstRace);
        g.Run(ToMenu);
        Assert.Contains("txt_task \"0/10\"", g.Run("click btn_tasks", "click btn_play", "wait 1", "screen"));
        Assert.Matches("pause_task\\s+fon_lock[\\s\\S]+txt_progress \"0/10\"", g.Run("click btn_pause", "screen"));
        // Above the cars nothing is dodged: the task fails at the end of the road.
        var s = g.Run("click btn_resume", "touch btn down 0 100", "wait 0.5", "touch btn up 0 100", "wait 70", "screen");
        Assert.Contains("txt_lose \"Task failed\"", s);
        Assert.Contains("txt_task \"0/10\"", g.Run("click btn_restart", "wait 1", "screen"));
        s = g.Run("touch btn down 0 -100", "wait 0.5", "touch btn up 0 -100", "wait 60", "screen");
        Assert.Contains("txt_win \"Task complete\"", s);
        Assert.Contains("txt_reward_jem \"+5\"", g.Run("click btn_get", "wait 2", "screen"));
        Assert.Equal(5, Player(g, "Jems"));
    }

    [Fact]
    public void ShopBuysTakesAndKeepsAFlyer()
    {
        string path;
        using (var g = new GameRun("menu"))
        {
            path = g.DataPath;
            var s = g.Run("wait 3", "click btn_shop", "screen");
            Assert.Contains("txt_title \"Bee\"", s);
            Assert.Contains("btn_take", s);
            s = g.Run("click btn_arrow_right", "screen");
            Assert.Contains("txt_title \"Bug\"", s);
            Assert.Contains("txt_param \"19\"", s);
            Assert.Contains("txt_price \"500\"", s);
            Assert.Contains("txt_val \"500\"", g.Run("click btn_buy", "screen"));
            g.Run("click btn_later", "click btn_coin");
            g.Call("UnityEngine.Purchasing.StandinStore", "AllowNextPurchase");
            s = g.Run("click btn_buy1", "click btn_back", "click btn_buy", "screen");
            Assert.Equal(11500, Player(g, "Coins"));
            Assert.Contains("btn_take", s);
            Assert.Contains("txt_name \"Handling with umbrella\"", g.Run("click btn_info", "screen"));
            g.Run("click btn_close", "click btn_up");
            Assert.Equal(1, g.Get("ScreenManager", "CurManager.CurScreen.ShowParam"));
            g.Run("click btn_back", "click btn_take");
        }
        using (var g = new GameRun("menu", dataPath: path))
        {
            g.Run("wait 3");
            Assert.Equal(1, Player(g, "Flyer"));
            Assert.Equal(2, ((IList)g.Get("DataStorage", "Player.Bugs")).Count);
        }
    }

    [Fact]
    public void UpgradesCostJemsAndRaiseTheParam()
    {
        using var g = new GameRun("menu");
        var s = g.Run("wait 3", "click btn_shop", "click btn_up", "screen");
        Assert.Contains("txt_name \"Dodge points\"", s);
        Assert.Contains("txt_price_up \"1\"", s);
        Assert.Contains("txt_val \"1\"", g.Run("click btn_up", "screen"));
        g.Run("click btn_later", "click btn_jem");
        g.Call("UnityEngine.Purchasing.StandinStore", "AllowNextPurchase");
        g.Run("click btn_buy0", "click btn_back");
        s = g.Run("click btn_up", "screen");
        Assert.Equal(49, Player(g, "Jems"));
        Assert.Contains("txt_price_up \"2\"", s);
        Assert.Contains("item(Clone) [on]", s);
        Assert.Contains("txt_param \"11\"", g.Run("click btn_back", "screen"));
        // The fifth level is the last: the button gives way to the complete mark.
        s = g.Run("click btn_up", "click btn_up", "click btn_up", "click btn_up", "click btn_up", "screen");
        Assert.Equal(35, Player(g, "Jems"));
        Assert.Contains("complete", s);
    }

    [Fact]
    public void BanksPayVideosAndOnlyCompletedPurchases()
    {
        using var g = new GameRun("menu");
        var s = g.Run("wait 3", "click btn_coin", "screen");
        Assert.Contains("txt_coin0 \"+50\"", s);
        Assert.Contains("txt_coin3 \"+60000\"", s);
        g.Run("click btn_buy0", "wait 1", "click btn_buy1");
        Assert.Equal(50, Player(g, "Coins"));
        s = g.Run("click btn_back", "click btn_jem", "screen");
        Assert.Contains("txt_jem0 \"+50\"", s);
        Assert.Contains("txt_jem3 \"+1000\"", s);
        g.Run("click btn_buy1");
        Assert.Equal(0, Player(g, "Jems"));
        Assert.False((bool)g.Get("DataStorage", "Player.OffAdv"));
        g.Call("UnityEngine.Purchasing.StandinStore", "AllowNextPurchase");
        g.Run("click btn_buy1", "click btn_buy1");
        Assert.Equal(200, Player(g, "Jems"));
        Assert.Contains("\"off_adv\": true", File.ReadAllText(Path.Combine(g.DataPath, "save.json")));
    }
}
