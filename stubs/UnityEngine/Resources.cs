// Stand-in for the Unity engine: Resources (prefab layouts, text assets, blank placeholders for art and sound).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Reads from Host.ResourcesRoot. GameObject: &lt;path&gt;.prefab (a layout; null when missing),
    /// kept as a template that is never awake. TextAsset: &lt;path&gt;.json or .txt (null when missing).
    /// Any other asset type: a blank placeholder named after the last path segment. Each asset is
    /// loaded once and the same object returned again.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                return ((GameObject)Load(path, typeof(GameObject)))?.GetComponent(type);
            }
            if (_cache.TryGetValue((path, type), out Object cached))
            {
                return cached;
            }
            string file = Path.Combine(Host.ResourcesRoot, path);
            string name = Path.GetFileName(path);
            Object asset;
            if (type == typeof(GameObject))
            {
                asset = File.Exists(file + ".prefab") ? Layout.Build(File.ReadAllText(file + ".prefab"), path + ".prefab") : null;
            }
            else if (type == typeof(TextAsset))
            {
                string text = File.Exists(file + ".json") ? File.ReadAllText(file + ".json")
                    : File.Exists(file + ".txt") ? File.ReadAllText(file + ".txt") : null;
                asset = text == null ? null : new TextAsset(text);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type);
            }
            if (asset != null)
            {
                asset.name = name;
                _cache[(path, type)] = asset;
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }
}
