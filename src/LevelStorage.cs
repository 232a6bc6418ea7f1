/*
 * Load replaces Sets with a new list and keeps file order for sets and for the levels in each set.
 * Each level reads its own node through LevelModel.Load. Sets is null until Load has run.
 */
using System.Collections.Generic;
using UnityEngine;
using utils;

/// <summary>
/// Level sets, read from <c>data/sets</c>.
/// </summary>
internal static class LevelStorage
{
    public static List<SetModel> Sets;

    public static void Load()
    {
        Sets = new List<SetModel>();
        var sets = JSON.Parse(Resources.Load<TextAsset>("data/sets").text).AsArray;
        for (var i = 0; i < sets.Count; i++)
        {
            var set = new SetModel { Name = sets[i].GetKey("Name", string.Empty) };
            var levels = sets[i].GetArray("Levels");
            for (var j = 0; j < levels.Count; j++)
            {
                var level = new LevelModel();
                level.Load(levels[j]);
                set.Levels.Add(level);
            }
            Sets.Add(set);
        }
    }
}
