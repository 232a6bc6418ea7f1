// Stand-in for the Unity player: what the host program (or a test) uses to run the game frame by frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Where Resources.Load reads from.
        /// </summary>
        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Seconds per frame (unscaled).
        /// </summary>
        public static float FrameStep { get; set; } = 1f / 30f;

        /// <summary>
        /// Application.persistentDataPath.
        /// </summary>
        public static string DataPath { get; set; } = Path.Combine(Path.GetTempPath(), "runner-data");

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; set; }

        /// <summary>
        /// The builder makes the scene's root objects when SceneManager loads that name. While it
        /// runs, Awake and OnEnable wait, so fields set right after AddComponent are there for them.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.Scenes[name] = build;
        }

        /// <summary>
        /// One frame: a pending scene load, time, Start, Update, coroutines, LateUpdate, trigger
        /// physics, end-of-frame destroys.
        /// </summary>
        public static void Frame()
        {
            Engine.Frame();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Runs frames until that much unscaled time has passed.
        /// </summary>
        public static void Wait(float seconds)
        {
            double end = Time.Unscaled + seconds - 1e-6;
            while (Time.Unscaled < end)
            {
                Frame();
            }
        }

        /// <summary>
        /// Builds a layout (as in a .prefab) as a root object of the current scene, awake.
        /// </summary>
        public static GameObject Spawn(string layoutText)
        {
            GameObject root = Layout.Build(layoutText, "Host.Spawn");
            root.SceneName = Engine.ActiveScene;
            Engine.Adopt(root);
            return root;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                Input.HostKeys.Add(key);
            }
            else
            {
                Input.HostKeys.Remove(key);
            }
        }

        /// <summary>
        /// Mouse position and left button, seen from the next frame on.
        /// </summary>
        public static void SetMouse(Vector3 pos, bool down)
        {
            Input.HostMousePosition = pos;
            Input.HostMouse = down;
        }

        /// <summary>
        /// Clicks the active, enabled, interactable Button on an object of that name: the nth of
        /// the active buttons of that name in draw order (from 1), or without nth the topmost, i.e.
        /// last drawn. False if there is none.
        /// </summary>
        public static bool Click(string name, int nth = 0)
        {
            Button button = null;
            int seen = 0;
            foreach (GameObject go in DrawOrder())
            {
                Button b = go.GetComponent<Button>();
                if (go.name != name || !go.activeInHierarchy || b == null)
                {
                    continue;
                }
                bool clickable = b.enabled && b.interactable;
                if (nth > 0 && ++seen == nth)
                {
                    button = clickable ? b : null;
                    break;
                }
                if (nth == 0 && clickable)
                {
                    button = b;
                }
            }
            if (button == null)
            {
                return false;
            }
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        /// <summary>
        /// Sends a pointer event (kind "down", "up" or "drag") at screen point x, y to the
        /// handlers on the active object of that name (the topmost). False if none handled it.
        /// </summary>
        public static bool Touch(string name, string kind, float x, float y)
        {
            GameObject target = null;
            foreach (GameObject go in DrawOrder())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    target = go;
                }
            }
            if (target == null)
            {
                return false;
            }
            var data = new PointerEventData { position = new Vector2(x, y) };
            bool handled = false;
            foreach (Component c in target.Components.ToArray())
            {
                try
                {
                    if (kind == "down" && c is IPointerDownHandler down)
                    {
                        down.OnPointerDown(data);
                    }
                    else if (kind == "up" && c is IPointerUpHandler up)
                    {
                        up.OnPointerUp(data);
                    }
                    else if (kind == "drag" && c is IDragHandler drag)
                    {
                        drag.OnDrag(data);
                    }
                    else
                    {
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// OnApplicationPause(paused) to every active, enabled MonoBehaviour.
        /// </summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Engine.Behaviours())
            {
                if (mb.Live && !mb.Destroyed)
                {
                    Engine.Send(mb, "OnApplicationPause", paused, typeof(bool));
                }
            }
        }

        /// <summary>
        /// The root objects of all loaded scenes (DontDestroyOnLoad ones included), oldest first.
        /// </summary>
        public static List<GameObject> Roots()
        {
            return Engine.Objects.FindAll(go => go.transform.Parent == null);
        }

        // All objects, parents before children and earlier siblings before later ones.
        private static List<GameObject> DrawOrder()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in Roots())
            {
                AddTree(root, list);
            }
            return list;
        }

        private static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.Children)
            {
                AddTree(child.gameObject, list);
            }
        }
    }
}
