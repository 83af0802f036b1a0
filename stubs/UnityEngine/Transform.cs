// Stand-in for the Unity engine (UnityEngine.Transform): a parent and children, local and world
// position (the parent's position plus the local one), rotation, scale and child lookup by path.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position, as Unity does.</summary>
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

        public void SetParent(Transform value, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = value;
            if (value != null) value.m_children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public int childCount { get { return m_children.Count; } }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        /// <summary>Finds a descendant by a path of child names, inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_children)
                {
                    if (!c.m_destroyed && c.name == part) { next = c; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
    }
}
