/*
 * Caches Resources.Load results by type and path, so a sprite and a prefab at one path stay apart.
 * A failed load caches null too and is not retried.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Resources loads, each path read once and kept; a missing prefab stays null.
/// </summary>
static class ResStorage
{
    private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

    public static GameObject GetPrefab(string path)
    {
        return Get<GameObject>(path);
    }

    public static Sprite GetSprite(string path)
    {
        return Get<Sprite>(path);
    }

    public static AudioClip GetSound(string path)
    {
        return Get<AudioClip>(path);
    }

    private static T Get<T>(string path) where T : Object
    {
        // E.g. GetSprite("ui/coin") uses the key "Sprite:ui/coin".
        var key = typeof(T).Name + ":" + path;
        Object res;
        if (!_cache.TryGetValue(key, out res))
            _cache[key] = res = Resources.Load<T>(path);
        return (T)res;
    }
}
