// Stand-in for the Unity engine: colliders and plain trigger physics (overlapping boxes get OnTriggerEnter / OnTriggerExit).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        internal override bool IsEnabled
        {
            get { return m_Enabled; }
        }

        /// <summary>
        /// World-space box: a point at the object's position for a plain collider.
        /// </summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Centre placed by the transform, size scaled by its world scale (rotation ignored).
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Transform.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }
    }

    /// <summary>
    /// Each frame: every pair of active, enabled colliders on different objects, one of them a
    /// trigger, whose bounds overlap. A new pair sends OnTriggerEnter(Collider), a pair that parts
    /// OnTriggerExit(Collider), to the MonoBehaviours of both objects. As in Unity, a pair whose
    /// collider is deactivated, disabled or destroyed is dropped without OnTriggerExit.
    /// </summary>
    internal static class Physics
    {
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in Engine.Objects)
            {
                foreach (Component c in go.Components)
                {
                    if (c is Collider col && col.enabled && go.activeInHierarchy)
                    {
                        colliders.Add(col);
                    }
                }
            }
            var min = new Vector3[colliders.Count];
            var max = new Vector3[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                Bounds b = colliders[i].bounds;
                min[i] = b.min;
                max[i] = b.max;
            }

            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && !ReferenceEquals(a.Owner, b.Owner)
                        && min[i].x <= max[j].x && max[i].x >= min[j].x
                        && min[i].y <= max[j].y && max[i].y >= min[j].y
                        && min[i].z <= max[j].z && max[i].z >= min[j].z)
                    {
                        touching.Add((a, b));
                    }
                }
            }

            HashSet<(Collider, Collider)> before = _touching;
            _touching = touching;
            var live = new HashSet<Collider>(colliders);
            foreach ((Collider a, Collider b) in before)
            {
                if (!touching.Contains((a, b)) && live.Contains(a) && live.Contains(b))
                {
                    Notify(a, b, "OnTriggerExit");
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (!before.Contains((a, b)))
                {
                    Notify(a, b, "OnTriggerEnter");
                }
            }
        }

        private static void Notify(Collider a, Collider b, string message)
        {
            Send(a, b, message);
            Send(b, a, message);
        }

        private static void Send(Collider to, Collider other, string message)
        {
            foreach (Component c in to.Owner.Components.ToArray())
            {
                if (!c.Destroyed)
                {
                    Engine.Send(c, message, other, typeof(Collider));
                }
            }
        }
    }
}
