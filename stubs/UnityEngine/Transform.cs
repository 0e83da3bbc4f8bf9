// Stand-in for UnityEngine.Transform: the hierarchy (parent, children, lookup by name or path) and a plain
// position, rotation and scale with no rendering behind them. A world position is the parents' positions
// added up (their scale and rotation are left out), and rotations add up as Euler angles.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_Children = new List<Transform>();

        private Transform m_Parent;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : Quaternion.Euler(m_Parent.rotation.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = m_Parent == null ? value : Quaternion.Euler(value.eulerAngles - m_Parent.rotation.eulerAngles); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 InverseTransformPoint(Vector3 worldPosition)
        {
            return worldPosition - position;
        }

        public void Rotate(Vector3 eulerAngles)
        {
            // Adding Euler angles matches Unity only for a turn about one axis; Unity's Rotate
            // composes the turn with the current rotation as quaternions.
            localRotation = Quaternion.Euler(localRotation.eulerAngles + eulerAngles);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// This stub ignores worldPositionStays and keeps the local values as they are, so the
        /// world position moves with the new parent; with true, Unity adjusts the local values so
        /// that the world position stays.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (m_Parent == p)
            {
                return;
            }
            bool before = gameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else
            {
                EngineLoop.RemoveRoot(gameObject);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
            else if (!gameObject.m_IsPrefab && !gameObject.m_Destroyed)
            {
                EngineLoop.AddRoot(gameObject);
            }
            bool after = gameObject.activeInHierarchy;
            if (before != after)
            {
                EngineLoop.ActiveChanged(gameObject, after);
            }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public int GetSiblingIndex()
        {
            // A root object always gets 0 in this stub; Unity gives its index among the scene's
            // root objects.
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetAsLastSibling()
        {
            // A root object is left where it is in this stub; Unity moves it to the end of the
            // scene's root objects.
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Add(this);
            }
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }
}
