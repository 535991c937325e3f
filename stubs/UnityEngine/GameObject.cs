// Stand-in for the Unity engine (UnityEngine): a game object holds its transform and components and
// drives their life (Awake, OnEnable, OnDisable) as it is activated and deactivated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        /// <summary>True for objects that stand for an unwritten scene or prefab part.</summary>
        internal bool m_Placeholder;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            // Every object gets a RectTransform here; in Unity a plain GameObject gets a
            // Transform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (root) Host.roots.Add(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                // A destroyed object reads as inactive here; Unity throws
                // MissingReferenceException when a destroyed object is used.
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (activeInHierarchy == before) return;
            if (value) Host.Wake(this);
            else Host.Sleep(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = CreateComponent(componentType);
            Host.OnComponentAdded(c);
            return c;
        }

        internal Component CreateComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return m_Transform;
            Host.constructingOwner = this;
            try
            {
                var c = (Component)Activator.CreateInstance(componentType, true);
                c.m_GameObject = this;
                m_Components.Add(c);
                return c;
            }
            finally
            {
                Host.constructingOwner = null;
            }
        }

        public T GetComponent<T>()
        {
            object found = GetComponent(typeof(T));
            return found == null ? default(T) : (T)found;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            // Unlike Unity, which returns null, a placeholder that lacks the type adds a blank
            // component of it and returns that.
            return m_Placeholder ? Host.MakeBlank(this, type) : null;
        }

        /// <summary>The components the object has, never making a blank one.</summary>
        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) found.Add(t);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T found = FindInChildren<T>(this);
            // A placeholder with no match falls back to GetComponent, which makes a blank; Unity
            // returns null.
            if (found == null && m_Placeholder) found = GetComponent<T>();
            return found;
        }

        static T FindInChildren<T>(GameObject go)
        {
            if (!go.activeInHierarchy) return default(T);
            foreach (Component c in go.m_Components)
            {
                if (c is T t && !c.m_Destroyed) return t;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                T found = FindInChildren<T>(child.m_GameObject);
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>A placeholder holding none answers with blank ones on its children "0" and "1", as a row's art would hold several.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            for (int i = 0; found.Count == i && m_Placeholder && i < 2; i++)
            {
                object blank = m_Transform.GetChild(i).m_GameObject.GetComponent(typeof(T));
                if (blank != null) found.Add((T)blank);
            }
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
            {
                if (c is T t && !c.m_Destroyed) found.Add(t);
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, found);
            }
        }
    }
}
