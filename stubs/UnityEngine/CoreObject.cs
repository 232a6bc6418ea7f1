// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;

        // Set when the object is destroyed; from then on it compares equal to null.
        internal bool Destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Destroyed at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        /// <summary>
        /// Unity acts only on a root GameObject or a component on one and just warns otherwise,
        /// whereas this stub marks the root of whatever object it is given. A target that is
        /// neither a GameObject nor a Component throws InvalidCastException here, while Unity
        /// accepts any Object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.SceneName = Engine.DontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Engine.Instantiate(original, parent, worldPositionStays);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Destroyed;
            bool bNull = b is null || b.Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        // A Resources template: never awakened, never updated, in no scene.
        internal bool Asset;
        // Scene name of a root object (children belong to their root's scene).
        internal string SceneName;

        public GameObject(string name)
            : this(name, false)
        {
            Engine.Register(this);
        }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            Transform t = rectTransform ? new RectTransform() : new Transform();
            t.Owner = this;
            Components.Add(t);
        }

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public bool activeSelf
        {
            get { return ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return ActiveSelf && (transform.Parent == null || transform.Parent.gameObject.activeInHierarchy); }
        }

        public Scene scene
        {
            get { return new Scene(transform.root.gameObject.SceneName); }
        }

        public void SetActive(bool value)
        {
            if (ActiveSelf == value)
            {
                return;
            }
            ActiveSelf = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // UI components need a RectTransform, as Unity's RequireComponent gives them.
            if (type.Namespace == "UnityEngine.UI" && !(transform is RectTransform))
            {
                RectTransform.Replace(this);
            }
            Component c = Engine.Attach(this, type);
            Engine.SyncComponent(c);
            return c;
        }

        /// <summary>
        /// Any T is accepted here, and a search with no match gives default(T). Unity throws
        /// ArgumentException when T is neither a Component nor an interface.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in Components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return Components.Find(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.Parent)
            {
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        private void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in Components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in transform.Children)
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // The whole string is compared with each object's name. A "parent/child" path, which
            // Unity's Find resolves, matches nothing here unless some object has that exact name.
            return Engine.Objects.Find(go => !go.Destroyed && go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;
        internal bool Awoken;
        internal bool Live;
        internal bool Started;

        public GameObject gameObject
        {
            get { return Owner; }
        }

        public Transform transform
        {
            get { return Owner.transform; }
        }

        public override string name
        {
            get { return Owner.name; }
            set { Owner.name = value; }
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        public T GetComponent<T>()
        {
            return Owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return Owner.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return Owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return Owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Engine.SyncComponent(this);
            }
        }

        internal override bool IsEnabled
        {
            get { return m_Enabled; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Done = true;
            }
        }
    }
}
