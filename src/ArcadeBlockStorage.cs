using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out arcade blocks from DataStorage.Blocks, reusing the hidden instances of a prefab.
/// Circle counts the laps through the block list.
/// </summary>
internal static class ArcadeBlockStorage
{
    private static readonly List<ArcadeBlockView> _views = new List<ArcadeBlockView>();
    private static int _next;

    public static int Circle { get; private set; }

    /// <summary>
    /// Starts the block list again and forgets instances a scene change destroyed.
    /// </summary>
    public static void Reset()
    {
        _views.RemoveAll(x => x == null);
        _next = 0;
        Circle = 0;
    }

    public static ArcadeBlockView GetBlock()
    {
        var name = DataStorage.Blocks.Items[_next];
        _next++;
        if (_next == DataStorage.Blocks.Items.Count)
        {
            _next = 0;
            Circle++;
        }
        return Get(name);
    }

    public static ArcadeBlockView GetRandomEnv()
    {
        return Get(DataStorage.Blocks.Envs[Random.Range(0, DataStorage.Blocks.Envs.Count)]);
    }

    /// <summary>
    /// Returns a visible instance; instances are named after their prefab to be found again.
    /// </summary>
    private static ArcadeBlockView Get(string name)
    {
        var view = _views.Find(x => !x.Visible && x.name == name);
        if (view == null)
        {
            view = Helper.Clone<ArcadeBlockView>(ResStorage.GetPrefab("arcade/" + name), null);
            view.name = name;
            _views.Add(view);
        }
        view.Visible = true;
        return view;
    }
}
