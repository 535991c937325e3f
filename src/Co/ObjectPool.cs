/*
 * Pools copies of prefabs through a static instance that Awake sets, so Spawn needs Awake to have
 * run first. Spawn reuses the first pooled copy of a prefab or instantiates a new one, then resets
 * its parent, position and rotation and records it in spawned. RecycleAll looks up every copy in
 * spawned made from one prefab. It deactivates each copy that still exists and moves it under the
 * pool's object into pooled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Co
{
    /// <summary>
    /// Reuses the objects made from the startup pools' prefabs: Spawn takes an object put back by
    /// RecycleAll (or a new copy), RecycleAll puts every object of a prefab back.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        [Serializable]
        public class StartupPool
        {
            public GameObject prefab;
        }

        public static ObjectPool instance;

        public StartupPool[] startupPools;

        readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();
        readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

        void Awake()
        {
            instance = this;
        }

        public static GameObject Spawn(GameObject prefab, Transform parent)
        {
            return Spawn(prefab, parent, Vector3.zero, Quaternion.identity);
        }

        public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
        {
            List<GameObject> list;
            GameObject obj = null;
            if (instance.pooled.TryGetValue(prefab, out list))
            {
                // Unity's bool test is false for destroyed objects, so copies destroyed while
                // pooled are dropped before one is picked.
                list.RemoveAll(o => !o);
                if (list.Count > 0)
                {
                    obj = list[0];
                    list.RemoveAt(0);
                }
            }
            if (obj == null) obj = Instantiate(prefab, parent);
            // Reused copies sit under the pool object, so they need reparenting. Position is set
            // in the parent's local space, while rotation is set in world space.
            obj.transform.SetParent(parent, false);
            obj.transform.localPosition = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
            // Recording the prefab is what lets RecycleAll find this copy later.
            instance.spawned[obj] = prefab;
            return obj;
        }

        public static void RecycleAll(GameObject prefab)
        {
            List<GameObject> list;
            if (!instance.pooled.TryGetValue(prefab, out list))
            {
                list = new List<GameObject>();
                instance.pooled[prefab] = list;
            }
            // The loop walks a copy because entries are removed from spawned inside it.
            foreach (var pair in new List<KeyValuePair<GameObject, GameObject>>(instance.spawned))
            {
                if (pair.Value != prefab) continue;
                instance.spawned.Remove(pair.Key);
                // A copy that was destroyed is dropped from spawned and never enters the pool.
                if (!pair.Key) continue;
                pair.Key.SetActive(false);
                pair.Key.transform.SetParent(instance.transform, false);
                list.Add(pair.Key);
            }
        }
    }
}
