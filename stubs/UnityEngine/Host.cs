// Stand-in for the Unity engine (UnityEngine): the part of the engine that a host program drives.
// Not a Unity API: the Player and the tests call Step to run a frame, give the scene builder, and read
// the logged errors. It also holds the engine's rules for MonoBehaviour life, coroutines, Destroy and
// the blank placeholders that stand for unwritten scenes, prefabs and art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        [ThreadStatic] internal static GameObject constructingOwner;
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static List<Component> loading;
        static string pendingScene;

        /// <summary>Builds the scene of that name (the host's scene table); set by the host.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>The scene that is loaded now.</summary>
        public static string ActiveScene = "";
        /// <summary>Lengths of the serialized lists a scene fills with art or parts, keyed "Type.field".</summary>
        public static readonly Dictionary<string, int> ListLengths = new Dictionary<string, int>();
        /// <summary>Serialized references, keyed "Type.field", whose placeholder the scene's art has inactive at first.</summary>
        public static readonly HashSet<string> Inactive = new HashSet<string>();
        /// <summary>Exceptions the engine caught and logged (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Lines written by Debug.Log and friends, the latest last.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Whether log lines are also written to the console.</summary>
        public static bool Echo = true;

        public static IEnumerable<GameObject> Roots
        {
            get { return roots.Where(r => r).ToArray(); }
        }

        /// <summary>Runs one frame: Start, Update, coroutines, end of frame, destroys, scene loads.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (Behaviour b in Behaviours())
            {
                if (!b.m_Started && b.m_EnableCalled && b)
                {
                    b.m_Started = true;
                    object result = Send(b, "Start");
                    if (result is IEnumerator routine && b is MonoBehaviour mb && mb) mb.StartCoroutine(routine);
                }
            }
            foreach (Behaviour b in Behaviours())
            {
                if (b.m_Started && b.m_EnableCalled && b) Send(b, "Update");
            }
            Animator.Tick(deltaTime);
            ResumeCoroutines(false);
            ResumeCoroutines(true);
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Unloads the scene's objects (all but those kept by DontDestroyOnLoad) and builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.m_DontDestroy) DestroyNow(root);
            }
            ActiveScene = name;
            loading = new List<Component>();
            try
            {
                if (SceneBuilder == null) Debug.LogError("No scene builder: scene '" + name + "' not loaded");
                else SceneBuilder(name);
                for (int i = 0; i < loading.Count; i++) Fill(loading[i]);
            }
            finally
            {
                loading = null;
            }
            foreach (GameObject root in roots.ToArray()) Wake(root);
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>Makes a root object of a scene: it stands for an unwritten scene part.</summary>
        public static GameObject CreateSceneObject(string name, params Type[] scripts)
        {
            var go = new GameObject(name) { m_Placeholder = true };
            foreach (Type t in scripts) go.AddComponent(t);
            return go;
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            var all = new List<Behaviour>();
            foreach (GameObject root in roots.ToArray()) Collect(root, all);
            return all;
        }

        static void Collect(GameObject go, List<Behaviour> all)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed) return;
            foreach (Component c in go.m_Components)
            {
                if (c is Behaviour b) all.Add(b);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) Collect(child.m_GameObject, all);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Ready(endOfFrame)) co.Resume();
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner)) co.Stop();
            }
        }

        /// <summary>Calls a message method (Awake, Start, Update...) if the script has one, logging what it throws.</summary>
        internal static object Send(Component c, string message)
        {
            MethodInfo method = FindMessage(c.GetType(), message);
            if (method == null) return null;
            try
            {
                return method.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            MethodInfo method;
            if (messages.TryGetValue(key, out method)) return method;
            for (Type t = type; t != null && t.Assembly != typeof(Host).Assembly; t = t.BaseType)
            {
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) break;
            }
            messages[key] = method;
            return method;
        }

        internal static void OnComponentAdded(Component c)
        {
            if (loading != null)
            {
                loading.Add(c);
                return;
            }
            Fill(c);
            if (c is Behaviour b && c.m_GameObject.activeInHierarchy) Awaken(b);
        }

        static void Awaken(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.m_EnableCalled && b && b.m_GameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.m_EnableCalled = true;
            Send(b, "OnEnable");
            Animator.PlayOnEnable(b);
        }

        internal static void Disable(Behaviour b)
        {
            b.m_EnableCalled = false;
            Send(b, "OnDisable");
        }

        /// <summary>An object became active in the hierarchy: wake its active tree.</summary>
        internal static void Wake(GameObject go)
        {
            if (loading != null || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && !c.m_Destroyed && go.activeInHierarchy) Awaken(b);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf) Wake(child.m_GameObject);
            }
        }

        /// <summary>An object became inactive: disable its tree's behaviours and stop their coroutines.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b)
                {
                    if (b.m_EnableCalled) Disable(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf) Sleep(child.m_GameObject);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.m_GameObject);
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
                go.m_Destroyed = true;
                Transform parent = go.transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (o is Transform t)
            {
                DestroyNow(t.m_GameObject);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                o.m_Destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_EnableCalled) Disable(b);
                if (b is MonoBehaviour mb) StopCoroutines(mb);
                if (b.m_Awoken) Send(b, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        internal static Component MakeBlank(GameObject go, Type type)
        {
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            return go.AddComponent(type);
        }

        internal static Transform MakeChild(Transform parent, string name)
        {
            var go = new GameObject(name) { m_Placeholder = true };
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Host).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) yield return f;
                }
            }
        }

        /// <summary>
        /// Gives each unset serialized reference of a script a blank placeholder named after the field, as a
        /// loaded scene would have; a reference to a project script (one made straight from MonoBehaviour, not a
        /// widget such as a button) is pointed at the one in the scene, unless the script holds several of that kind.
        /// </summary>
        static void Fill(Component c)
        {
            if (c.m_Destroyed) return;
            FillFields(c, c.GetType(), c.transform);
        }

        static void FillFields(object target, Type type, Transform owner)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (f.IsDefined(typeof(HideInInspector))) continue;
                object value = f.GetValue(target);
                Type ft = f.FieldType;
                string key = type.Name + "." + f.Name;
                if (ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    if (value != null && ((ICollection)value).Count > 0) continue;
                    Type element = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                    int length;
                    ListLengths.TryGetValue(key, out length);
                    IList list = ft.IsArray ? Array.CreateInstance(element, length) : (IList)Activator.CreateInstance(ft);
                    // Parts of a list lie side by side under one object named after it, so each one's
                    // sibling index is its index in the list, as in a layout.
                    bool parts = length > 0 && (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element));
                    Transform holder = parts ? MakeChild(owner, f.Name) : owner;
                    for (int i = 0; i < length; i++)
                    {
                        object item = Blank(element, f.Name + "[" + i + "]", holder, false);
                        if (ft.IsArray) list[i] = item; else list.Add(item);
                    }
                    f.SetValue(target, list);
                }
                else if (value == null || (value is Object o && !o))
                {
                    object blank = Blank(ft, f.Name, owner, SerializedFields(type).Count(g => g.FieldType == ft) == 1);
                    if (blank != null) f.SetValue(target, blank);
                    GameObject go = blank as GameObject ?? (blank as Component)?.gameObject;
                    // A part that the scene fills with a row of children (stake buttons, slots) gets
                    // that many blank ones, named by index.
                    int children;
                    if (go != null && go.transform.childCount == 0 && ListLengths.TryGetValue(key, out children) && children > 0) go.transform.GetChild(children - 1);
                    if (go != null && Inactive.Contains(key)) go.SetActive(false);
                }
            }
        }

        static object Blank(Type type, string name, Transform owner, bool shared)
        {
            if (type == typeof(GameObject)) return MakeChild(owner, name).gameObject;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                Type engine = type;
                while (engine.Assembly != typeof(Host).Assembly) engine = engine.BaseType;
                if (shared && engine == typeof(MonoBehaviour))
                {
                    Component live = FindLive(type);
                    if (live != null) return live;
                }
                Transform child = MakeChild(owner, name);
                return child.m_GameObject.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && type != typeof(string) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object item = Activator.CreateInstance(type);
                FillFields(item, type, owner);
                return item;
            }
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        static Component FindLive(Type type)
        {
            foreach (GameObject root in roots)
            {
                Component found = FindLive(root, type);
                if (found != null) return found;
            }
            return null;
        }

        static Component FindLive(GameObject go, Type type)
        {
            if (go.m_Destroyed) return null;
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                Component found = FindLive(child.m_GameObject, type);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Copies the serialized fields of a script into its clone, pointing references into the cloned tree at the clones.</summary>
        internal static void CopySerializedFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            Type type = source.GetType();
            IEnumerable<FieldInfo> fields = type.Assembly == typeof(Host).Assembly ? EngineFields(type) : SerializedFields(type);
            foreach (FieldInfo f in fields)
            {
                Type ft = f.FieldType;
                if (typeof(Delegate).IsAssignableFrom(ft) || typeof(Events.UnityEventBase).IsAssignableFrom(ft) || ft.IsInterface) continue;
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>)) continue;
                f.SetValue(copy, CopyValue(f.GetValue(source), map));
            }
        }

        /// <summary>The values an engine component shows (Text.text, Image.sprite...), which its clone copies.</summary>
        static IEnumerable<FieldInfo> EngineFields(Type type)
        {
            for (Type t = type; t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
