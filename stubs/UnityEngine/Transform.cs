// Stand-in for the Unity engine (UnityEngine): the transform hierarchy (parent, children, sibling
// order, Find by path) and the positions that tweens move. Every object carries a RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            // World position is the parent's position plus the local offset, ignoring parent
            // rotation and scale, unlike Unity, which applies the full parent transform.
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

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

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            Vector3 world = position;
            bool wasActive = m_GameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Host.roots.Remove(m_GameObject);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            else Host.roots.Add(m_GameObject);
            if (worldPositionStays) position = world;
            bool active = m_GameObject.activeInHierarchy;
            if (active && !wasActive) Host.Wake(m_GameObject);
            else if (!active && wasActive) Host.Sleep(m_GameObject);
        }

        public Transform GetChild(int index)
        {
            // A placeholder object makes children on demand up to the index, unlike Unity, which
            // throws for an index out of range.
            if (m_GameObject.m_Placeholder)
            {
                while (m_Children.Count <= index) Host.MakeChild(this, m_Children.Count.ToString());
            }
            return m_Children[index];
        }

        /// <summary>Finds a descendant by a path of names joined by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.name == part) { next = child; break; }
                }
                if (next == null)
                {
                    // A placeholder creates a missing child by name, unlike Unity, which returns
                    // null.
                    if (!t.m_GameObject.m_Placeholder) return null;
                    next = Host.MakeChild(t, part);
                }
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex()
        {
            return m_Parent == null ? Host.roots.IndexOf(m_GameObject) : m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // Does nothing on a root object, unlike Unity, which reorders root objects within the
            // scene.
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(System.Math.Max(0, System.Math.Min(index, m_Parent.m_Children.Count)), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void Rotate(Vector3 eulers)
        {
            // Only localEulerAngles changes and rotation stays as it was, unlike Unity, where the
            // two are linked.
            localEulerAngles += eulers;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        internal void CopyPlacement(Transform source)
        {
            localPosition = source.localPosition;
            localScale = source.localScale;
            rotation = source.rotation;
            localEulerAngles = source.localEulerAngles;
            if (this is RectTransform rt && source is RectTransform rs)
            {
                rt.anchoredPosition = rs.anchoredPosition;
                rt.sizeDelta = rs.sizeDelta;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }
}
