// Stand-in for the Unity engine: Time, Input, KeyCode, Application, Debug and JsonUtility.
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
        internal static int frameCount;

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            Now += deltaTime;
            Unscaled += step;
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

        internal static void Latch()
        {
            _lastKeys = _keys;
            _keys = new HashSet<KeyCode>(HostKeys);
            _lastMouse = _mouse;
            _mouse = HostMouse;
            mousePosition = HostMousePosition;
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
