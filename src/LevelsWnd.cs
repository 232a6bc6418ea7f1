/*
 * Fills a scrolling list of level cards for the set in GameData.Set, reusing cards from a pool
 * that only grows. A card's play click stores the chosen level and loads the runner scene, and its
 * achievement click opens the achievement message screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

class LevelsWnd : GuiScreen
{
    LevelItem _sample;
    ScrollRect _scroller;

    readonly List<LevelItem> _pool = new List<LevelItem>();

    protected override void OnStart()
    {
        base.OnStart();
        _sample = GetChild<LevelItem>("item");
        _scroller = GetChild<ScrollRect>("fon");
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The camera is moved back to x = 0 and tilted 30 degrees down for the map view.
        var pos = Camera.main.transform.position;
        pos.x = 0;
        Camera.main.transform.position = pos;

        Camera.main.transform.rotation = Quaternion.Euler(30, 0, 0);
        // The sample is shown while copies are made and hidden again afterwards, so only the
        // copies stay on screen.
        _sample.Visible = true;

        var set = LevelStorage.Sets[GameData.Set];

        for (int i = 0; i < set.Levels.Count; i++)
        {
            // Handlers are hooked up only when a card is first created, so a reused card never
            // gets duplicate subscriptions.
            if (i >= _pool.Count)
            {
                _pool.Add(_sample.Clone<LevelItem>());
                _pool[i].OnPlay += OnLevelClick;
                _pool[i].OnAchiev += OnAchievClick;
            }
            // Cards are numbered from 1: the card at index 0 shows level 1.
            _pool[i].Setup(set.Levels[i], i + 1);
            _pool[i].Visible = true;
        }
        // Cards left over from a longer set are hidden.
        for (int i = set.Levels.Count; i < _pool.Count; i++)
            _pool[i].Visible = false;
        _sample.Visible = false;
    }

    void OnLevelClick(int lvl)
    {
        Visible = false;
        GameData.Level = lvl;
        GameData.IsSurvive = false;

        Visible = false;
        // Tells the menu which screen to open when the player comes back from the runner scene.
        MenuContext.ReturnScreen = "map;checkpoints";
        InterimContext.LoadScene("runner");
    }

    void OnAchievClick(int lvl)
    {
        GameData.Level = lvl;
        Manager.SwitchScreen("message cur_achiev");
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        base.OnBtnClick(btn, action);
    }

    /// <summary>
    /// This is the list's horizontal scroll position as a normalized value.
    /// </summary>
    public float Pos { get { return _scroller.horizontalNormalizedPosition; } }
}
