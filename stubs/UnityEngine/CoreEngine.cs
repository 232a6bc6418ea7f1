// Stand-in for the Unity engine: the player loop (life cycle messages, frames, destroys, scene loads, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the player loop for scene objects. Host calls Frame once per frame, and each Frame
    /// loads any pending scene, advances time by the host's fixed step, starts new behaviours,
    /// sends Update, steps coroutines, sends LateUpdate, steps trigger physics and finally destroys
    /// what was queued. Life cycle messages are found by reflection and cached by type and name.
    /// Sync sends Awake, OnEnable and OnDisable from each object's active state. Objects,
    /// Coroutines and the destroy queue are shared static state, and the Loading flag holds back
    /// wake-ups while a scene builder runs.
    /// </summary>
    internal static class Engine
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";

        // Every live scene object, in creation order.
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<Object> ToDestroy = new List<Object>();
        internal static string ActiveScene = string.Empty;
        internal static string PendingScene;
        internal static AsyncOperation PendingLoad;
        // While a scene is being built, Awake and OnEnable wait until the whole scene is there.
        internal static bool Loading;

        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject go)
        {
            go.SceneName = ActiveScene;
            Objects.Add(go);
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Owner = go;
            go.Components.Add(c);
            return c;
        }

        // Brings the object's components and its children's up to date with their active state:
        // Awake once when first active in hierarchy, then OnEnable / OnDisable as they turn on and off.
        internal static void Sync(GameObject go)
        {
            if (Loading || go.Asset || go.Destroyed)
            {
                return;
            }
            foreach (Component c in go.Components.ToArray())
            {
                SyncComponent(c);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void SyncComponent(Component c)
        {
            GameObject go = c.Owner;
            if (Loading || go.Asset || go.Destroyed || c.Destroyed)
            {
                return;
            }
            if (!c.Awoken && go.activeInHierarchy)
            {
                c.Awoken = true;
                Send(c, "Awake");
            }
            bool live = c.Awoken && !c.Destroyed && !go.Destroyed && go.activeInHierarchy && c.IsEnabled;
            if (live && !c.Live)
            {
                c.Live = true;
                Send(c, "OnEnable");
            }
            else if (!live && c.Live)
            {
                c.Live = false;
                Send(c, "OnDisable");
            }
        }

        // Calls a message method declared anywhere in the class chain, at any access level.
        internal static object Send(Component c, string message, object arg = null, Type argType = null)
        {
            if (!(c is MonoBehaviour))
            {
                return null;
            }
            MethodInfo m = FindMessage(c.GetType(), message, argType);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(c, argType == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static MethodInfo FindMessage(Type type, string message, Type argType)
        {
            if (_messages.TryGetValue((type, message), out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == message && (argType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType == argType))
                    {
                        found = m;
                        break;
                    }
                }
            }
            _messages[(type, message)] = found;
            return found;
        }

        // The MonoBehaviours of all live objects, as they are now.
        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects.ToArray())
            {
                foreach (Component c in go.Components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        internal static void Frame()
        {
            if (PendingScene != null)
            {
                LoadScene();
            }
            Time.Advance(Host.FrameStep);
            Input.Latch();

            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (mb.Live && !mb.Started && !mb.Destroyed)
                    {
                        mb.Started = true;
                        started = true;
                        if (Send(mb, "Start") is IEnumerator routine)
                        {
                            StartCoroutine(mb, routine);
                        }
                    }
                }
            }

            Broadcast("Update");
            foreach (Coroutine co in Coroutines.ToArray())
            {
                Step(co);
            }
            Coroutines.RemoveAll(co => co.Done);
            Broadcast("LateUpdate");
            // Physics steps exactly once per frame, after LateUpdate. Unity instead runs its
            // physics step before Update, on a fixed timestep that can run zero, one or several
            // times in a frame.
            Physics.Step();

            while (ToDestroy.Count > 0)
            {
                Object[] list = ToDestroy.ToArray();
                ToDestroy.Clear();
                Array.ForEach(list, DestroyNow);
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.Live && mb.Started && !mb.Destroyed)
                {
                    Send(mb, message);
                }
            }
        }

        // The old scene's objects go (all but DontDestroyOnLoad ones), then the registered builder
        // makes the new scene, whose objects then wake up.
        private static void LoadScene()
        {
            string scene = PendingScene;
            AsyncOperation op = PendingLoad;
            PendingScene = null;
            PendingLoad = null;
            if (!Scenes.TryGetValue(scene, out Action build))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded: no builder is registered for it");
                return;
            }
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.transform.Parent == null && go.SceneName != DontDestroyScene)
                {
                    DestroyNow(go);
                }
            }
            ActiveScene = scene;
            Loading = true;
            try
            {
                build();
            }
            finally
            {
                Loading = false;
            }
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.transform.Parent == null && go.SceneName == scene)
                {
                    Sync(go);
                }
            }
            if (op != null)
            {
                op.isDone = true;
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ToDestroy.Contains(obj))
            {
                ToDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                Kill(go);
                go.transform.Attach(null);
                Objects.RemoveAll(o => o.Destroyed);
            }
            else if (obj is Component c)
            {
                KillComponent(c);
                c.Owner.Components.Remove(c);
            }
            else
            {
                obj.Destroyed = true;
            }
        }

        private static void Kill(GameObject go)
        {
            go.Destroyed = true;
            foreach (Component c in go.Components.ToArray())
            {
                KillComponent(c);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                Kill(child.gameObject);
            }
        }

        private static void KillComponent(Component c)
        {
            c.Destroyed = true;
            if (c.Live)
            {
                c.Live = false;
                Send(c, "OnDisable");
            }
            if (c.Awoken)
            {
                Send(c, "OnDestroy");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { Owner = owner };
            co.Stack.Push(routine);
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine until its next wait. It stops for good when its owner is destroyed or
        // its object deactivated. Every wait lasts at least until the next frame.
        private static void Step(Coroutine co)
        {
            while (!co.Done)
            {
                if (co.Owner.Destroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    co.Done = true;
                    return;
                }
                if (co.Wait != null && !co.Wait())
                {
                    return;
                }
                co.Wait = null;
                IEnumerator top = co.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    return;
                }
                if (!more)
                {
                    co.Stack.Pop();
                    co.Done = co.Stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.Stack.Push(nested);
                    continue;
                }
                int frame = Time.frameCount;
                double now = Time.Now;
                switch (current)
                {
                    case WaitForSeconds w:
                        co.Wait = () => Time.frameCount > frame && Time.Now >= now + w.Seconds - 1e-6;
                        break;
                    case Coroutine other:
                        co.Wait = () => Time.frameCount > frame && other.Done;
                        break;
                    case AsyncOperation op:
                        co.Wait = () => Time.frameCount > frame && op.isDone;
                        break;
                    default:
                        co.Wait = () => Time.frameCount > frame;
                        break;
                }
                return;
            }
        }

        // Copies a hierarchy (or an asset) the way Unity's Instantiate does.
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = Cloner.CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            if (parent == null || worldPositionStays)
            {
                clone.transform.LocalPosition = source.transform.position;
                clone.transform.LocalRotation = source.transform.rotation;
            }
            if (parent != null)
            {
                clone.transform.SetParent(parent, worldPositionStays);
            }
            clone.SceneName = ActiveScene;
            Adopt(clone);
            return map[original];
        }

        // Makes a built or copied tree a live scene object tree and wakes it up.
        internal static void Adopt(GameObject root)
        {
            AddTree(root);
            Sync(root);
        }

        private static void AddTree(GameObject go)
        {
            go.Asset = false;
            Objects.Add(go);
            foreach (Transform child in go.transform.Children)
            {
                AddTree(child.gameObject);
            }
        }
    }
}
