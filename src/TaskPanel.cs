/*
 * Shows the in-run task icon and counter. If GameData.ArcadeTask is set, it uses the arcade task's
 * type and target. Otherwise it uses the level's achievement and AchievVal, and shows nothing when
 * there is no level data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

class TaskPanel : ExtMonoBeh
{
    Image _icon;
    Text _val;

    public TaskPanel()
    {
    }

    void Awake()
    {
        _icon = GetChild<Image>("ico");
        _val = GetChild<Text>("txt_task");
    }

    public void Setup()
    {
        if (GameData.ArcadeTask != null)
        {
            _icon.sprite = ResStorage.GetSprite("icons/tasks/task_" + GameData.UserArcadeTask.Task.Type);
        }
        else
        {
            var lp = GameData.LevelData;
            if (lp != null)
            {
                _icon.sprite = ResStorage.GetSprite("icons/achievs/" + lp.Achiev);
            }
        }
    }

    void Update()
    {
        if (GameData.ArcadeTask != null)
        {
            // In arcade mode the icon is looked up again every frame, along with the counter.
            _icon.sprite = ResStorage.GetSprite("icons/tasks/task_" + GameData.UserArcadeTask.Task.Type);

            // The live achievement value is rounded. For example, 7.6 against a target of 10 shows
            // "8/10".
            _val.text = Mathf.RoundToInt(GameContext.Controller.Achiev.Value) + "/" + GameData.UserArcadeTask.Task.Value;
        }
        else
        {
            var lp = GameData.LevelData;
            if (lp != null)
            {
                _val.text = Mathf.RoundToInt(GameContext.Controller.Achiev.Value) + "/" + lp.AchievVal;
            }
        }
    }
}
