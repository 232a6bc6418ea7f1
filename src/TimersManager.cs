using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ticks the registered items every frame with Time.deltaTime and drops each one once it has
/// finished. The frames come from a hidden object made on the first Add, kept across scene loads.
/// </summary>
static class TimersManager
{
    private static readonly List<IHaveUpdate> _items = new List<IHaveUpdate>();
    private static Ticker _ticker;

    public static void Add(IHaveUpdate item)
    {
        if (_ticker == null)
        {
            var go = new GameObject("TimersManager");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _ticker = go.AddComponent<Ticker>();
        }
        _items.Add(item);
    }

    /// <summary>
    /// Starts the item; the same as Add.
    /// </summary>
    public static void DoAlive(this IHaveUpdate item)
    {
        Add(item);
    }

    public static void Remove(IHaveUpdate item)
    {
        _items.Remove(item);
    }

    public static void RemoveAll()
    {
        _items.Clear();
    }

    public static void RemoveAllByType(Type type)
    {
        _items.RemoveAll(x => x.GetType() == type);
    }

    private class Ticker : MonoBehaviour
    {
        private void Update()
        {
            // A copy, as callbacks may add or remove items while ticking.
            foreach (var item in _items.ToArray())
                if (_items.Contains(item) && item.DoUpdate(Time.deltaTime))
                    _items.Remove(item);
        }
    }
}
