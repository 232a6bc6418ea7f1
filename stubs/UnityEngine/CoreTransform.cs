// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local and world placement, siblings).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform Parent;
        internal readonly List<Transform> Children = new List<Transform>();
        internal Vector3 LocalPosition;
        internal Quaternion LocalRotation = Quaternion.identity;
        internal Vector3 LocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return LocalPosition; }
            set { LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return LocalRotation; }
            set { LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return LocalScale; }
            set { LocalScale = value; }
        }

        public Vector3 position
        {
            get { return Parent == null ? LocalPosition : Parent.TransformPoint(LocalPosition); }
            set { LocalPosition = Parent == null ? value : Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return Parent == null ? LocalRotation : Parent.rotation * LocalRotation; }
            set { LocalRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return Parent == null ? LocalScale : Scale(Parent.lossyScale, LocalScale); }
        }

        public Transform parent
        {
            get { return Parent; }
        }

        public Transform root
        {
            get { return Parent == null ? this : Parent.root; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here, where
            // Unity throws UnityException ("Transform child out of bounds").
            return Children[index];
        }

        /// <summary>
        /// A descendant by a path of child names ("a/b"), inactive ones included.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.Children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            Attach(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                LocalScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (parent == null && Owner.SceneName == null)
            {
                Owner.SceneName = Engine.ActiveScene;
            }
            Engine.Sync(Owner);
        }

        // Moves this transform under parent (last child), keeping its local values.
        internal void Attach(Transform parent)
        {
            Parent?.Children.Remove(this);
            Parent = parent;
            parent?.Children.Add(this);
        }

        public void SetAsLastSibling()
        {
            Attach(Parent);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = LocalPosition + LocalRotation * Scale(LocalScale, point);
            return Parent == null ? p : Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(LocalRotation) * ((Parent == null ? point : Parent.InverseTransformPoint(point)) - LocalPosition);
            return new Vector3(p.x / LocalScale.x, p.y / LocalScale.y, p.z / LocalScale.z);
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 v = LocalRotation * Scale(LocalScale, vector);
            return Parent == null ? v : Parent.TransformVector(v);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }

        // The children at the time of the call, so a loop may reparent or destroy them.
        public IEnumerator GetEnumerator()
        {
            // Unity's enumerator reads children by index as it advances, so reparenting inside its
            // loop can skip children. This snapshot never skips one.
            return Children.ToArray().GetEnumerator();
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        internal virtual void CopyLocal(Transform source)
        {
            LocalPosition = source.LocalPosition;
            LocalRotation = source.LocalRotation;
            LocalScale = source.LocalScale;
        }
    }

    public class RectTransform : Transform
    {
        private Vector2 _sizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        /// <summary>
        /// The rectangle around the pivot (centre), as big as sizeDelta.
        /// </summary>
        public Rect rect
        {
            // Unity derives rect from the anchors, the pivot and sizeDelta together. This agrees
            // with it only for a centre pivot with both anchors at one point.
            get { return new Rect(-_sizeDelta.x * 0.5f, -_sizeDelta.y * 0.5f, _sizeDelta.x, _sizeDelta.y); }
        }

        internal override void CopyLocal(Transform source)
        {
            base.CopyLocal(source);
            if (source is RectTransform rt)
            {
                _sizeDelta = rt._sizeDelta;
            }
        }

        // Swaps the object's Transform for a RectTransform in the same place.
        internal static void Replace(GameObject go)
        {
            Transform old = go.transform;
            var rt = new RectTransform { Owner = go, Parent = old.Parent };
            rt.CopyLocal(old);
            if (old.Parent != null)
            {
                old.Parent.Children[old.Parent.Children.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.Children)
            {
                child.Parent = rt;
            }
            rt.Children.AddRange(old.Children);
            go.Components[0] = rt;
        }
    }
}
