// Stand-in for the Unity engine: Time, Input, KeyCode, Application, Debug, PlayerPrefs and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Advances by the host's fixed frame step; timeScale scales deltaTime and time.
    /// </summary>
    public static class Time
    {
        internal static double Now;
        internal static double Unscaled;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)Now; }
        }

        public static float unscaledTime
        {
            get { return (float)Unscaled; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Unscaled; }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            Now += deltaTime;
            Unscaled += step;
        }

        internal static void Reset()
        {
            Now = Unscaled = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftControl = 306,
    }

    /// <summary>
    /// The host sets keys and the mouse between frames; each frame reads them as they were when
    /// it began, so a change shows as ...Down / ...Up for exactly one frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> HostKeys = new HashSet<KeyCode>();
        internal static bool HostMouse;
        internal static Vector3 HostMousePosition;

        private static HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _lastKeys = new HashSet<KeyCode>();
        private static bool _mouse;
        private static bool _lastMouse;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key)
        {
            return _keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keys.Contains(key) && !_lastKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !_keys.Contains(key) && _lastKeys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && _mouse;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _mouse && !_lastMouse;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !_mouse && _lastMouse;
        }

        internal static void Latch()
        {
            _lastKeys = _keys;
            _keys = new HashSet<KeyCode>(HostKeys);
            _lastMouse = _mouse;
            _mouse = HostMouse;
            mousePosition = HostMousePosition;
        }

        internal static void Reset()
        {
            HostKeys.Clear();
            _keys.Clear();
            _lastKeys.Clear();
            HostMouse = _mouse = _lastMouse = false;
            HostMousePosition = mousePosition = Vector3.zero;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17,
        TizenPlayer = 23,
    }

    // Unity's values; the names are data (saved and parsed back by name).
    public enum SystemLanguage
    {
        Afrikaans = 0,
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Russian = 30,
    }

    /// <summary>
    /// A desktop player.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.WindowsPlayer; }
        }

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static string productName
        {
            get { return "Runner"; }
        }

        public static string identifier
        {
            get { return "com.example.runner"; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// The host's data folder (Host.DataPath), made if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Host.DataPath).FullName; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    /// <summary>
    /// Log lines go to standard output, warnings, errors and exceptions to standard error.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    /// <summary>
    /// Kept in playerprefs.json in the host's data folder, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out string value) ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void SetFloat(string key, float value)
        {
            SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }

        // Forgets what was read, so the next use reads the (possibly new) data folder.
        internal static void Reset()
        {
            _values = null;
        }
    }

    /// <summary>
    /// Hands on to Newtonsoft.Json, which maps public fields as JsonUtility does.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
