// Stand-in for the Unity engine (UnityEngine): the base of every engine object, with Unity's
// "destroyed objects compare equal to null" rule, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.m_GameObject, null) ? c.m_GameObject.m_Name : m_Name; }
            set { if (this is Component c && !ReferenceEquals(c.m_GameObject, null)) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Destroys the object at the end of the current frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of whatever hierarchy the target sits in, unlike Unity, which applies
            // DontDestroyOnLoad only to root objects and warns otherwise.
            if (go) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            // The instantiateInWorldSpace argument is ignored and the copy is always parented with
            // worldPositionStays false, unlike Unity, which keeps the original's world placement
            // when it is true.
            return (T)Clone(original, parent);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            // The rotation argument is ignored and only the position is set, unlike Unity, which
            // also applies the given rotation to the clone.
            Object clone = Clone(original, parent);
            GameObject go = clone as GameObject ?? ((Component)clone).gameObject;
            go.transform.position = position;
            return clone;
        }

        /// <summary>
        /// Copies an object tree with its components. Serialized fields are copied, and references that
        /// point inside the copied tree are pointed at the copies; the copies then wake up.
        /// </summary>
        static Object Clone(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Sprite || original is Texture || original is Material)
            {
                // Sprites, textures and materials come back as blank new instances of the same
                // type that copy only the name, unlike Unity, which copies the asset's data.
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                asset.m_Name = original.m_Name + "(Clone)";
                return asset;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source, map, pairs);
            copy.m_Name = source.m_Name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            else Host.roots.Add(copy);
            foreach (var pair in pairs)
            {
                Host.CopySerializedFields(pair.Key, pair.Value, map);
            }
            Host.Wake(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.m_Name, false);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.m_Placeholder = source.m_Placeholder;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyPlacement(source.transform);
            foreach (Component c in source.m_Components)
            {
                if (c is Transform) continue;
                Component cc = copy.CreateComponent(c.GetType());
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        internal sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
        }
    }
}
