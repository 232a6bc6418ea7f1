using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Missions, in play order, read from <c>data/missions</c>.
/// </summary>
internal static class ALevelStorage
{
    public static List<ALevelModel> Levels;

    public static void Load()
    {
        Levels = JsonConvert.DeserializeObject<List<ALevelModel>>(Resources.Load<TextAsset>("data/missions").text);
    }
}
