/*
 * These tests drive the game with GameRun scripts of waits, frame steps, clicks, key and touch
 * events. They check the screen tree that a "screen" command adds to Run's result, and they read
 * live objects by type name and member path through Get. Most tests begin mid-race through
 * FirstRace, and the fixed seeds pin the traffic layouts that the scripted steering depends on.
 * Reflection writes coins, scores or flags straight into the player object to skip play. Two tests
 * dispose one run and open another on its DataPath to check what the save keeps.
 */
using System;
using Xunit;

/// <summary>Jobs 6-10, 20, 24, 25: races on a level and in survival, and what comes with them.</summary>
public class RaceJobsTests
{
    /// <summary>From a fresh save through the map and set 0 to level 1; the race asks the control side.</summary>
    private static readonly string[] ToLevel = { "wait 2", "click btn_play", "wait 1", "click btn_play0", "wait 1", "click btn_play", "wait 2" };

    /// <summary>Left side, the joystick hint, the tutorial's three steps; then the countdown starts.</summary>
    private static readonly string[] Prompts = { "click btn_control_left", "click btn_ok", "wait 4", "click btn_next",
        "click btn_next", "click btn_next", "click btn_next" };

    /// <summary>
    /// The seed picks the layout. The closing wait 3 lets the countdown that Prompts starts run
    /// out, so the caller gets a race already under way.
    /// </summary>
    private static GameRun FirstRace(int seed = 1)
    {
        var g = new GameRun(seed: seed);
        g.Run(ToLevel);
        g.Run(Prompts);
        g.Run("wait 3");
        return g;
    }

    /// <summary>
    /// Writes the public Coins field by reflection, so none of the game's own code for spending or
    /// earning coins runs.
    /// </summary>
    private static void SetCoins(GameRun g, int coins)
    {
        var player = g.Get("DataStorage", "Player");
        player.GetType().GetField("Coins").SetValue(player, coins);
    }

    [Fact]
    public void Job06_LevelRaceSteeredToTheDistanceOpensEndWin()
    {
        // Seed 4 puts the umbrella in the rain; steering weaves through the blocks of level 1.
        using var g = FirstRace(4);
        // Holding LeftControl for 14 frames must leave pb_break at 0.95, which pins how fast that
        // key draws the bar down.
        Assert.Contains("pb_break fill=0.95", g.Run("frames 30", "key LeftControl down", "frames 14", "key LeftControl up", "screen"));
        // Every frame count here is tied to seed 4's blocks. Changing one count shifts all later
        // inputs, and the flyer will meet a car.
        g.Run("frames 186", "touch btn down 100 0", "frames 17", "touch btn up 0 0", "frames 56", "key LeftArrow down", "frames 23",
            "key LeftArrow up", "frames 12", "touch btn down 100 0", "frames 24", "touch btn up 0 0", "frames 15");
        Assert.Equal(true, g.Get("GameContext", "Instance.RainFx.activeSelf"));
        Assert.Equal(true, g.Get("PlayerLoader", "Loader.View.UmbrellaVis"));
        g.Run("key LeftArrow down", "frames 18", "key LeftArrow up", "frames 52", "key LeftArrow down", "frames 19", "key LeftArrow up",
            "frames 54", "touch btn down 100 0", "frames 17", "touch btn up 0 0", "frames 9", "key Space down", "frames 14");
        // Get returns an object, so the cast throws unless CurVel is a float.
        Assert.True((float)g.Get("GameContext", "Controller.Bee.CurVel") > 20); // nitro passes the flyer's top speed
        var end = g.Run("key Space up", "frames 7", "key LeftArrow down", "frames 17", "key LeftArrow up", "frames 15", "touch btn down 100 0",
            "frames 17", "touch btn up 0 0", "frames 44", "touch btn down 100 0", "frames 18", "touch btn up 0 0", "frames 43", "wait 2", "screen");
        Assert.Contains("txt_ribbon \"Meadow: level 1 complete!\"", end);
        Assert.Contains("txt_scores_val \"76\"", end);
        Assert.Contains("txt_best_val \"76\"", end);
        Assert.Contains("star1 fill=0.26", end);
        Assert.Contains("txt_reward_val \"16\"", end); // 6 coins taken and the first star's reward
        // The stored coins equal the reward only because a fresh save holds none.
        Assert.Equal(16, g.Get("DataStorage", "Player.Coins"));
        Assert.StartsWith("screen: game", g.Run("click btn_next", "wait 3", "screen"));
        // Level reads 1 once btn_next has moved on from level 1's race.
        Assert.Equal(1, g.Get("GameData", "Level"));
    }

    [Fact]
    public void Job06_TheSetsLastLevelOffersNoNextLevel()
    {
        // This test does not use FirstRace, because scores must be written before the map is
        // opened.
        using var g = new GameRun(seed: 5);
        g.Run("wait 2");
        var player = g.Get("DataStorage", "Player");
        foreach (var level in new[] { "level_1", "level_2", "level_3" })
            player.GetType().GetMethod("SaveScores").Invoke(player, new object[] { level, 10, 0f, false, 0, 0, 0 });
        g.Run("click btn_play", "wait 1", "click btn_play0", "wait 1", "click btn_play", "wait 2"); // the last play is level 4's
        g.Run(Prompts);
        // The up arrow lifts the flyer in a race on a level.
        g.Run("wait 3", "key UpArrow down", "frames 5", "key UpArrow up");
        // The flyer is above the road only while the height stays over zero.
        Assert.True((float)g.Get("PlayerLoader", "Loader.View.transform.position.y") > 0);
        // Above the cars the flyer reaches the level's distance, while the road goes on bending (seed 5 comes to Bottom).
        g.Run("touch btn down 0 100", "wait 0.5", "touch btn up 0 100", "wait 20");
        // Bend is boxed, so NotEqual compares the two values through Equals. The road must have
        // changed its bend during the second 20 s.
        var bend = g.Get("GameContext", "Controller._curve.Bend");
        g.Run("wait 20");
        Assert.NotEqual(bend, g.Get("GameContext", "Controller._curve.Bend"));
        var end = g.Run("wait 20", "screen");
        Assert.Contains("txt_ribbon \"Meadow: level 4 complete!\"", end);
        // The end screen offers no btn_next after the set's last level.
        Assert.DoesNotContain("btn_next", end);
        Assert.StartsWith("screen: checkpoints", g.Run("click btn_close", "wait 3", "screen"));
        Assert.Equal("menu", g.Get("ScreenManager", "CurManager.gameObject.scene.name"));
    }

    [Fact]
    public void Job07_CrashOffersContinuesForGrowingPriceOrVideo()
    {
        using var g = FirstRace();
        // The first crash asks 60 coins. The fresh save has none, so btn_continue leads to
        // not_enough and then to the coin bank.
        Assert.Contains("txt_price \"60\"", g.Run("wait 12", "screen")); // straight into the bike of block1
        Assert.StartsWith("screen: not_enough", g.Run("click btn_continue", "screen"));
        Assert.StartsWith("screen: bank_coin", g.Run("click btn_ok", "screen"));
        // Watching a video continues the race without paying.
        Assert.DoesNotContain("node_end", g.Run("click btn_back", "click btn_continue_ad", "wait 1", "screen"));
        var lose = g.Run("wait 10", "screen");
        // The second crash doubles the price to 120 and no longer offers a video.
        Assert.Contains("txt_price \"120\"", lose);
        Assert.DoesNotContain("btn_continue_ad", lose);
        Assert.Contains("node_result", g.Run("click btn_retry", "screen"));
        var coins = (int)g.Get("DataStorage", "Player.Coins");
        Assert.DoesNotContain("Exception", g.Printed("click btn_reward", "wait 1")); // no block reward outside arcade
        // The coin count must stay the same, and btn_reward must print no exception.
        Assert.Equal(coins, g.Get("DataStorage", "Player.Coins"));
        Assert.Contains("txt_timer \"1\"", g.Run("click btn_restart", "wait 1", "screen"));
        // A restart brings the price back to 60 for the first crash.
        Assert.Contains("txt_price \"60\"", g.Run("wait 12", "screen"));
        SetCoins(g, 130);
        Assert.DoesNotContain("node_end", g.Run("click btn_continue", "wait 1", "screen"));
        // 130 − 60 = 70, so paying the continue takes exactly the shown price.
        Assert.Equal(70, g.Get("DataStorage", "Player.Coins"));
    }

    [Fact]
    public void Job08_PauseResumesRestartsEquipsAndGoesHome()
    {
        using var g = FirstRace();
        var pause = g.Run("wait 2", "click btn_pause", "screen");
        // The match includes indentation and order, so the pause menu must list its four buttons
        // in this order as children of pause.
        Assert.Contains("    pause\n      btn_resume [button]\n      btn_equip [button]\n      btn_restart [button]\n      btn_home [button]", pause);
        // 2 s of racing, then 1 s paused, then 1 s resumed give a timer of 3: the paused second is
        // not counted.
        Assert.Contains("txt_timer \"3\"", g.Run("wait 1", "click btn_resume", "wait 1", "screen")); // the race stood still
        Assert.Contains("txt_timer \"1\"", g.Run("click btn_pause", "click btn_restart", "wait 1", "screen"));
        Assert.Contains("    buy\n", g.Run("click btn_pause", "click btn_equip", "screen"));
        // The 4 s after closing the equip screen come before the pause that leads home.
        Assert.DoesNotContain("screen: game", g.Run("click btn_close", "wait 4", "click btn_pause", "click btn_home", "wait 2", "screen"));
        Assert.Equal("menu", g.Get("ScreenManager", "CurManager.gameObject.scene.name"));
    }

    [Fact]
    public void Job09_GearIsBoughtPutIntoASlotAndUsedUpByHits()
    {
        // Seed 13 puts the bonus helmet in the left lane of the first block, between two cars.
        using var g = new GameRun(seed: 13);
        g.Run(ToLevel);
        g.Run(Prompts);
        // After only 5 frames the equip screen opens before the race starts and shows 20.
        Assert.Contains("txt_support_coin \"20\"", g.Run("frames 5", "click btn_equip", "screen"));
        Assert.StartsWith("screen: not_enough", g.Run("click btn_buy 1", "screen"));
        g.Run("click btn_ok", "click btn_buy0", "wait 1", "click btn_back", "click btn_equip"); // a video pays 50 coins
        Assert.Contains("helmet\n        txt_val \"1\"\n        btn_use [button]", g.Run("click btn_buy 1", "screen"));
        g.Run("click btn_use", "click btn_buy 1"); // one helmet into a slot, one kept for later
        // 0 coins, plus 50 from the video, minus two helmets at the 20 shown, leave 10.
        Assert.Equal(10, g.Get("DataStorage", "Player.Coins"));
        // Only the first slot holds a helmet, so boost1's image is off.
        Assert.Contains("boost0\n        boost1 (image off)", g.Run("click btn_close", "frames 200", "screen"));
        // Into the left lane: the bonus helmet absorbs the car after it, and the equipped one goes on.
        g.Run("key LeftArrow down", "frames 18", "key LeftArrow up");
        // The slot empties as its helmet goes on the flyer, once the bonus helmet has taken the
        // first car.
        Assert.Contains("boost0 (image off)", g.Run("frames 50", "screen"));
        Assert.Equal(true, g.Get("PlayerLoader", "Loader.View.Helmet.activeSelf"));
        // The next car uses it up; the one after ends the race.
        Assert.DoesNotContain("node_end", g.Run("frames 90", "screen"));
        // The hit is absorbed, so no end screen appears, but the helmet is gone.
        Assert.Equal(false, g.Get("PlayerLoader", "Loader.View.Helmet.activeSelf"));
        Assert.Contains("node_end", g.Run("frames 60", "screen"));
        // The helmet bought and not used waits in the next race.
        g.Run("click btn_menu", "wait 2", "click btn_play", "wait 1", "click btn_play0", "wait 1", "click btn_play", "wait 2");
        Assert.Contains("helmet\n        txt_val \"1\"", g.Run("click btn_pause", "click btn_equip", "screen"));
        // The kept helmet fills the first slot again.
        Assert.Contains("boost0\n        boost1 (image off)", g.Run("click btn_use", "click btn_close", "wait 4", "screen"));
    }

    [Fact]
    public void Job10_SurvivalRaceEndsOnlyInACrashAndKeepsCoins()
    {
        using var g = new GameRun();
        // Survival is opened from the map with btn_survival0 and still asks the first-race
        // prompts.
        g.Run("wait 2", "click btn_play", "wait 1", "click btn_survival0", "wait 2");
        g.Run(Prompts);
        var race = g.Run("wait 10", "screen");
        Assert.Contains("score\n        txt_score", race);
        Assert.Contains("node_coin", race);
        // A survival race shows a score and coins but no finish.
        Assert.DoesNotContain("node_finish", race);
        Assert.Contains("node_end", g.Run("wait 5", "screen"));
        var coins = (int)g.Get("GameData", "TakedCoins");
        Assert.True(coins > 0);
        g.Run("click btn_menu", "wait 2");
        // The coins taken in the race reach the save after going back to the menu, because a fresh
        // save starts empty.
        Assert.Equal(coins, g.Get("DataStorage", "Player.Coins"));
    }

    [Fact]
    public void Job20_ControlSideAskedOnceLaysOutTheRace()
    {
        string data;
        // The first run is disposed before the second opens the same DataPath.
        using (var g = new GameRun())
        {
            g.Run(ToLevel);
            Assert.StartsWith("screen: controls", g.Screen());
            // Just after the hint opens, btn_next is absent. It appears only after the wait of 4
            // s.
            Assert.DoesNotContain("btn_next", g.Run("click btn_control_left", "click btn_ok", "screen")); // hint's next waits 3.5 s
            Assert.Contains("btn_next", g.Run("wait 4", "screen"));
            g.Run("click btn_next", "click btn_next", "click btn_next", "click btn_next");
            data = g.DataPath;
        }
        using var again = new GameRun(dataPath: data);
        again.Run(ToLevel);
        var race = again.Screen();
        // Only the chosen left control is laid out. The race goes straight to start without asking
        // again.
        Assert.Contains("    left\n      btn\n", race);
        Assert.DoesNotContain("    right\n", race);
        Assert.Contains("start", race);
    }

    [Fact]
    public void Job24_TutorialStepsOnceOnTheFirstRace()
    {
        string data;
        using (var g = new GameRun())
        {
            g.Run(ToLevel);
            // Each btn_next moves one tutorial text forward, and the third press reaches start.
            Assert.Contains("txt0 \"Steer with", g.Run("click btn_control_left", "click btn_ok", "wait 4", "click btn_next", "screen"));
            Assert.Contains("txt0 \"Hold nitro", g.Run("click btn_next", "screen"));
            Assert.Contains("txt0 \"Hold the brake", g.Run("click btn_next", "screen"));
            Assert.Contains("    start\n", g.Run("click btn_next", "screen"));
            data = g.DataPath;
        }
        using var again = new GameRun(dataPath: data);
        again.Run(ToLevel);
        // The reopened save skips all three tutorial steps.
        Assert.Contains("    start\n", again.Screen());
    }

    [Fact]
    public void Job25_BannerInRacesInterstitialOnPauseNotOnAnEarlyLose()
    {
        using var g = FirstRace();
        // The banner shows during a race.
        Assert.Equal(true, g.Get("GoogleMobileAds.Api.BannerView", "IsShown"));
        var shown = (int)g.Get("GoogleMobileAds.Api.InterstitialAd", "ShowCount");
        // None of these commands prints anything, and the pause itself shows one interstitial.
        Assert.Equal("", g.Run("wait 1", "click btn_pause", "click btn_resume"));
        Assert.Equal(shown + 1, g.Get("GoogleMobileAds.Api.InterstitialAd", "ShowCount"));
        g.Run("wait 12");
        // The crash in this seed's first 12 s shows no further interstitial.
        Assert.Equal(shown + 1, g.Get("GoogleMobileAds.Api.InterstitialAd", "ShowCount")); // a lose within the race's first 30 s
        g.Run("click btn_menu", "wait 2");
        // The banner hides in the menu.
        Assert.Equal(false, g.Get("GoogleMobileAds.Api.BannerView", "IsShown"));
        var player = g.Get("DataStorage", "Player");
        // With OffAdv set on the player, the banner stays hidden in the next race.
        player.GetType().GetField("OffAdv").SetValue(player, true);
        g.Run("click btn_play", "wait 2");
        Assert.Equal(false, g.Get("GoogleMobileAds.Api.BannerView", "IsShown"));
    }
}
