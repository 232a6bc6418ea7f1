using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Small shared helpers: cloning, lookups, pools, time, text and platform calls.
/// </summary>
static class Helper
{
    /// <summary>
    /// An instance of src under parent, keeping its local layout; a null parent is the scene root.
    /// </summary>
    public static GameObject Clone(GameObject src, Transform parent)
    {
        return UnityEngine.Object.Instantiate(src, parent, false);
    }

    public static T Clone<T>(GameObject src, Transform parent) where T : Component
    {
        return Clone(src, parent).GetComponent<T>();
    }

    public static T GetChild<T>(GameObject root, string name) where T : Component
    {
        foreach (var item in root.GetComponentsInChildren<T>(true))
            if (item.name == name)
                return item;
        return null;
    }

    /// <summary>
    /// Grows the pool with clones of sample to count items, calling onCreate once per new clone,
    /// then shows the first count items and hides the rest and the sample.
    /// </summary>
    public static void ResizePool<T>(List<T> pool, T sample, int count, UnityAction<T> onCreate = null) where T : ExtMonoBeh
    {
        sample.Visible = true;
        while (pool.Count < count)
        {
            pool.Add(sample.Clone<T>());
            if (onCreate != null)
                onCreate(pool[pool.Count - 1]);
        }
        sample.Visible = false;
        for (var i = 0; i < pool.Count; i++)
            pool[i].Visible = i < count;
    }

    /// <summary>
    /// An instance of a Resources prefab at the scene root, used as a sample to clone.
    /// </summary>
    public static T Load<T>(string resPath) where T : Component
    {
        return Clone<T>(ResStorage.GetPrefab(resPath), null);
    }

    /// <summary>
    /// Unix time in seconds, from the system clock.
    /// </summary>
    public static uint TimeStamp
    {
        get { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    /// <summary>
    /// Time left until timestamp as hh:mm:ss, e.g. 3725 seconds gives "01:02:05".
    /// </summary>
    public static string GetDottedTimeSpan(long timestamp)
    {
        var left = TimeSpan.FromSeconds(Math.Max(0, timestamp - TimeStamp));
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }

    /// <summary>
    /// The number in s, or 0 when it is not one.
    /// </summary>
    public static int Parse(string s)
    {
        int val;
        int.TryParse(s, out val);
        return val;
    }

    public static string Signed(int val)
    {
        return val > 0 ? "+" + val : val.ToString();
    }

    public static bool IsEqual(float a, float b, float eps)
    {
        return Mathf.Abs(a - b) <= eps;
    }

    public static string RemoveAll(string s, char c)
    {
        return s.Replace(c.ToString(), string.Empty);
    }

    public static void Log(string msg)
    {
        Debug.Log(msg);
    }

    public static void LogError(string msg)
    {
        Debug.LogError(msg);
    }

    /// <summary>
    /// The root object of that name in the active scene, or null.
    /// </summary>
    public static GameObject GetRootGameObject(string name)
    {
        foreach (var go in SceneManager.GetActiveScene().GetRootGameObjects())
            if (go.name == name)
                return go;
        return null;
    }

    public static void SendEmail(string to, string subject, string body)
    {
        Application.OpenURL("mailto:" + to + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
    }

    /// <summary>
    /// No share sheet exists off device, so the share is only logged.
    /// </summary>
    public static void ShareScreen(string text = "")
    {
        Debug.Log("share: " + text);
    }

    public static void Quit()
    {
        Application.Quit();
    }
}
