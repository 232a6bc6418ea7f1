using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using utils;

/// <summary>
/// Keeps the wanters' state in one JSON file, save.json in Application.persistentDataPath, one
/// member per WanterName.
/// </summary>
class Saver
{
    public static Saver Instance { get; private set; }

    private readonly List<IWantSave> _wanters = new List<IWantSave>();
    private JObject _root;

    /// <summary>
    /// The flag's meaning is not shown by its caller; it is not used.
    /// </summary>
    public Saver(bool flag)
    {
        Instance = this;
    }

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    /// <summary>
    /// A wanter added after Load is loaded at once from what Load read.
    /// </summary>
    public void AddWanter(IWantSave wanter)
    {
        _wanters.Add(wanter);
        if (_root != null)
            LoadWanter(wanter);
    }

    /// <summary>
    /// Reads the file (nothing stored reads as empty) and loads every wanter; a wanter with
    /// nothing stored gets an empty node, so its defaults apply.
    /// </summary>
    public void Load()
    {
        _root = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
        foreach (var wanter in _wanters)
            LoadWanter(wanter);
    }

    private void LoadWanter(IWantSave wanter)
    {
        if (_root[wanter.WanterName] == null)
            _root[wanter.WanterName] = new JObject();
        wanter.Load(JSONNode.Wrap(_root[wanter.WanterName]));
    }

    /// <summary>
    /// Writes every wanter's state to the file; entries of wanters not added are kept.
    /// </summary>
    public static void DoSave()
    {
        foreach (var wanter in Instance._wanters)
        {
            var node = new JObject();
            wanter.Save(JSONNode.Wrap(node));
            Instance._root[wanter.WanterName] = node;
        }
        File.WriteAllText(FilePath, Instance._root.ToString());
    }
}
