/*
 * Lists the arcade missions in a horizontal scroller. On show it refreshes the star total, sizes
 * the item pool from a sample item to the level count, sets up each item from its level and
 * scrolls toward the current one. Picking an item stores its mission and loads the arcade scene.
 */
using System.Collections.Generic;
using UnityEngine.UI;

class ALevelsWnd : GuiScreen
{
    private ALevelItem _sample;
    private readonly List<ALevelItem> _pool = new List<ALevelItem>();
    private ScrollRect _scroller;
    private Text _starsVal;

    protected override void OnStart()
    {
        base.OnStart();

        _sample = GetChild<ALevelItem>("item");
        _starsVal = GetChild<Text>("txt_stars_count");

        _scroller = GetChild<ScrollRect>("fon");
    }

    protected override void OnShow()
    {
        base.OnShow();

        DataStorage.Player.UpdateALevelStarsVal();
        _starsVal.text = DataStorage.Player.ALevelStars.ToString();

        Helper.ResizePool(_pool, _sample, ALevelStorage.Levels.Count, OnCreateLevelItem);
        // Starting at Count puts the scroller at 1 when no item is current. Otherwise the last
        // current item wins: item 2 of 10 gives position 0.2.
        int current = ALevelStorage.Levels.Count;
        for (int i = 0; i < ALevelStorage.Levels.Count; i++)
        {
            _pool[i].Setup(ALevelStorage.Levels[i]);
            if (_pool[i].IsCurrent)
            {
                current = i;
            }
        }

        _scroller.horizontalNormalizedPosition = current / (float)ALevelStorage.Levels.Count;
    }

    private void OnCreateLevelItem(ALevelItem item)
    {
        item.OnPlay += OnPlay;
    }

    private void OnPlay(ALevelItem item)
    {
        GameData.ArcadeTask = null;
        GameData.ArcadeMission = item.Model;
        InterimContext.LoadScene("arcade");
    }
}
