// Stand-in for the Unity engine (UnityEngine): the player loop the host drives (frames, lifecycle, coroutines,
// Destroy, Instantiate, scene loading) and Time, Input, KeyCode, Screen, Resolution, Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Drives Unity-style script messages on fixed steps of FrameTime that the host sets off,
    /// rather than on real time. Start, Build, Frame and Run advance the game, and each Frame runs
    /// pending Starts, a mouse-down raycast, Update, coroutines, LateUpdate and OnGUI, then queued
    /// destroys and scene loads at its end. Time, Input, Screen and Application read or set this
    /// class's static state, so keys, mouse and the clock change only when the host calls PressKey,
    /// sets mouseHeld or steps a frame.
    /// </summary>
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 30f;
        const float Eps = 1e-4f;

        // ---- host API
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static readonly List<string> guiLabels = new List<string>();
        public static bool quitRequested;
        // Exceptions thrown by script messages (Awake, Update, SendMessage...): logged to stderr and kept here, like Unity's console.
        public static readonly List<Exception> exceptions = new List<Exception>();

        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static Component[] s_snapshot;
        static int s_deferDepth;
        static int s_frameCount;
        internal static float s_time;
        static HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>(), s_keysNow = new HashSet<KeyCode>();
        internal static bool s_mouseNow, s_mousePrev;
        internal static string s_loadedLevelName = "";
        static string s_pendingLevel;
        static AsyncOperation s_async;
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<CoroutineState> s_coroutines = new List<CoroutineState>();

        public static void RegisterScene(string name, Action build)
        {
            s_scenes[name] = build;
        }

        public static void Start(string firstScene)
        {
            Reset();
            LoadSceneNow(firstScene);
        }

        // Runs build like a scene builder: Awake/OnEnable of what it creates wait until it returns.
        public static void Build(Action build)
        {
            s_deferDepth++;
            try { build(); }
            finally { s_deferDepth--; }
            if (s_deferDepth == 0) Flush();
        }

        public static void Frame()
        {
            s_frameCount++;
            s_time = s_frameCount * FrameTime;
            s_keysNow = s_pendingKeys; s_pendingKeys = new HashSet<KeyCode>();
            s_mousePrev = s_mouseNow; s_mouseNow = mouseHeld;

            RunStarts();
            if (s_mouseNow && !s_mousePrev) MouseDown();
            CallAll("Update");
            RunCoroutines();
            CallAll("LateUpdate");
            guiLabels.Clear();
            CallAll("OnGUI");
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Reset()
        {
            foreach (GameObject g in s_objects.ToArray())
                if (!g.m_destroyed && g.m_transform.m_parent == null) DestroyNow(g);
            s_objects.Clear(); s_components.Clear(); s_snapshot = null;
            s_destroyQueue.Clear(); s_coroutines.Clear();
            s_pendingLevel = null; s_async = null; s_loadedLevelName = "";
            s_frameCount = 0; s_time = 0f; s_deferDepth = 0;
            s_pendingKeys.Clear(); s_keysNow.Clear();
            s_mouseNow = s_mousePrev = false; mouseHeld = false; mousePosition = Vector3.zero;
            guiLabels.Clear(); quitRequested = false; exceptions.Clear();
            PlayerPrefs.Unload();
        }

        public static void MakePrefab(GameObject root)
        {
            root.m_isPrefab = true;
            SyncTree(root);
        }

        public static void PressKey(KeyCode key) { s_pendingKeys.Add(key); }
        internal static bool KeyNow(KeyCode key) { return s_keysNow.Contains(key); }

        public static List<GameObject> SceneObjects { get { return s_objects.FindAll(g => !g.m_destroyed && !g.IsPrefab); } }

        // ---- registration
        internal static void Register(GameObject go) { s_objects.Add(go); }
        // Like Unity's serializer: a new script's serialized string and List fields are never null ("", empty List).
        internal static void FillSerialized(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            for (Type t = c.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_gameObject = go;
            go.m_components.Add(c);
            s_components.Add(c);
            s_snapshot = null;
        }
        static Component[] Snapshot()
        {
            if (s_snapshot == null) s_snapshot = s_components.ToArray();
            return s_snapshot;
        }

        // ---- lifecycle
        internal static void SyncTree(GameObject g)
        {
            foreach (Component c in g.m_components.ToArray()) SyncComponent(c);
            foreach (Transform child in g.m_transform.m_children.ToArray()) SyncTree(child.m_gameObject);
        }

        internal static void SyncComponent(Component c)
        {
            if (c.m_destroyed || c.m_dying || c is Transform) return;
            GameObject g = c.m_gameObject;
            if (!g.activeInHierarchy)
            {
                if (c.m_enabledCalled) { c.m_enabledCalled = false; Call(c, "OnDisable"); }
                return;
            }
            if (!c.m_awoken)
            {
                if (s_deferDepth > 0) return;
                c.m_awoken = true;
                Call(c, "Awake");
            }
            bool want = c.EnabledFlag && g.activeInHierarchy;
            if (want && !c.m_enabledCalled) { c.m_enabledCalled = true; Call(c, "OnEnable"); }
            else if (!want && c.m_enabledCalled) { c.m_enabledCalled = false; Call(c, "OnDisable"); }
        }

        static void Flush()
        {
            foreach (Component c in Snapshot())
                if (!c.m_awoken && !c.m_destroyed) SyncComponent(c);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (Component c in Snapshot())
                {
                    if (c.m_started || !c.m_enabledCalled || c.m_destroyed) continue;
                    c.m_started = true; any = true;
                    Call(c, "Start");
                }
                if (!any) break;
            }
        }

        static void CallAll(string message)
        {
            foreach (Component c in Snapshot())
            {
                if (!c.m_started || !c.m_enabledCalled || c.m_destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), message, false);
                if (m != null) Invoke(c, m, null);
            }
        }

        static void Call(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, false);
            if (m != null) Invoke(c, m, null);
        }

        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try { m.Invoke(c, args); }
            catch (TargetInvocationException ex) { Report(ex.InnerException, c.GetType().Name + "." + m.Name); }
        }

        static void Report(Exception e, string where)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e.GetType().Name + " in " + where + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
        // A method of any visibility, the most derived first, with one parameter when there is an argument, else none;
        // with an argument and no such method, one without parameters.
        internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
        {
            var key = (type, name, hasArg);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            found = FindMethod(type, name, hasArg ? 1 : 0) ?? (hasArg ? FindMethod(type, name, 0) : null);
            s_methods[key] = found;
            return found;
        }
        static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount) return m;
            return null;
        }

        // ---- messages: to the object, or (broadcast) to it and its active descendants
        internal static void Send(GameObject g, string name, bool hasArg, object arg, bool broadcast)
        {
            if (Object.IsNull(g)) return;
            List<GameObject> targets = new List<GameObject>();
            if (broadcast) CollectActive(g, targets);
            else targets.Add(g);
            foreach (GameObject go in targets)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                    MethodInfo m = FindMethod(c.GetType(), name, hasArg);
                    if (m != null) Invoke(c, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
                }
            }
        }
        static void CollectActive(GameObject g, List<GameObject> into)
        {
            if (!g.m_activeSelf) return;
            into.Add(g);
            foreach (Transform c in g.m_transform.m_children.ToArray()) CollectActive(c.m_gameObject, into);
        }

        static void MouseDown()
        {
            RaycastHit best = new RaycastHit();
            foreach (Camera cam in Camera.allCameras)
            {
                RaycastHit hit;
                if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity) && (best.collider == null || hit.distance < best.distance))
                    best = hit;
            }
            if (best.collider != null) Send(best.collider.gameObject, "OnMouseDown", false, null, false);
        }

        // ---- coroutines (the scripts yield only null and WaitForSeconds)
        sealed class CoroutineState
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float waitUntil = float.NegativeInfinity;
            public int lastFrame;
            public bool done;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            CoroutineState s = new CoroutineState { owner = owner, routine = routine, lastFrame = s_frameCount };
            s_coroutines.Add(s);
            Step(s);
        }

        static void Step(CoroutineState s)
        {
            bool moved;
            try { moved = s.routine.MoveNext(); }
            catch (Exception e) { Report(e, s.owner.GetType().Name + " coroutine"); s.done = true; return; }
            if (!moved) { s.done = true; return; }
            WaitForSeconds wait = s.routine.Current as WaitForSeconds;
            if (wait != null) s.waitUntil = s_time + wait.m_Seconds;
        }

        static void RunCoroutines()
        {
            foreach (CoroutineState s in s_coroutines.ToArray())
            {
                if (s.done) continue;
                if (Object.IsNull(s.owner) || !s.owner.gameObject.activeInHierarchy) { s.done = true; continue; }
                if (s.lastFrame == s_frameCount) continue;
                if (s.waitUntil > s_time + Eps) continue;
                s.waitUntil = float.NegativeInfinity;
                s.lastFrame = s_frameCount;
                Step(s);
            }
            s_coroutines.RemoveAll(s => s.done);
        }

        // ---- Destroy
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, s_time + delay));
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o) || o.m_dying) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectAll(g, tree);
                foreach (GameObject go in tree) { go.m_dying = true; foreach (Component c in go.m_components) c.m_dying = true; }
                foreach (GameObject go in tree)
                    foreach (Component c in go.m_components.ToArray())
                        if (c.m_enabledCalled) { c.m_enabledCalled = false; Call(c, "OnDisable"); }
                foreach (GameObject go in tree)
                    foreach (Component c in go.m_components.ToArray())
                        if (c.m_awoken) Call(c, "OnDestroy");
                Transform p = g.m_transform.m_parent;
                if (p != null) p.m_children.Remove(g.m_transform);
                foreach (GameObject go in tree)
                {
                    go.m_destroyed = true;
                    foreach (Component c in go.m_components) c.m_destroyed = true;
                }
                s_objects.RemoveAll(x => x.m_destroyed);
                s_components.RemoveAll(x => x.m_destroyed);
                s_snapshot = null;
                return;
            }
            Component comp = o as Component;
            if (comp == null) { o.m_destroyed = true; return; }    // an asset such as a material
            comp.m_dying = true;
            if (comp.m_enabledCalled) { comp.m_enabledCalled = false; Call(comp, "OnDisable"); }
            if (comp.m_awoken) Call(comp, "OnDestroy");
            comp.m_destroyed = true;
            comp.m_gameObject.m_components.Remove(comp);
            s_components.Remove(comp);
            s_snapshot = null;
        }
        static void CollectAll(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (Transform c in g.m_transform.m_children) CollectAll(c.m_gameObject, into);
        }

        static void EndOfFrame()
        {
            if (s_destroyQueue.Count > 0)
            {
                List<KeyValuePair<Object, float>> due = s_destroyQueue.FindAll(d => d.Value <= s_time + Eps);
                s_destroyQueue.RemoveAll(d => d.Value <= s_time + Eps);
                foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
            }
            if (s_async != null)
            {
                AsyncOperation op = s_async;
                // Unlike Unity, where progress follows the real loading work, progress here rises
                // by 0.1 at each end of frame and reaches 0.9 after nine frames. The scene loads
                // at the first later end of frame where allowSceneActivation is true, and progress
                // is then set to 1.
                if (op.progress < 0.9f) { op.m_steps++; op.progress = Math.Min(9, op.m_steps) / 10f; }
                else if (op.allowSceneActivation)
                {
                    s_async = null;
                    LoadSceneNow(op.m_level);
                    op.progress = 1f;
                }
            }
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                LoadSceneNow(level);
            }
        }

        // ---- scenes
        internal static void RequestLoad(string name) { s_pendingLevel = name; }
        internal static AsyncOperation RequestLoadAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { m_level = name };
            s_async = op;
            return op;
        }

        static void LoadSceneNow(string name)
        {
            Action build = s_scenes[name];
            foreach (GameObject g in s_objects.ToArray())
                if (!g.m_destroyed && g.m_transform.m_parent == null && !g.m_dontDestroy && !g.m_isPrefab) DestroyNow(g);
            s_loadedLevelName = name;
            Build(build);
        }

        // ---- Instantiate
        internal static GameObject Clone(GameObject srcRoot, bool hasPose, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject rootCopy;
            s_deferDepth++;
            try
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                rootCopy = CopyShell(srcRoot, null, map, pairs);
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
                rootCopy.name = srcRoot.name + "(Clone)";
                Transform t = rootCopy.m_transform, st = srcRoot.m_transform;
                t.m_localPosition = hasPose ? position : st.position;
                t.m_localRotation = hasPose ? rotation : st.rotation;
            }
            finally { s_deferDepth--; }
            if (s_deferDepth == 0) Flush();
            return rootCopy;
        }

        static GameObject CopyShell(GameObject src, Transform parentCopy, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(src.name);
            g.m_activeSelf = src.m_activeSelf;
            Transform st = src.m_transform, t = g.m_transform;
            t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
            if (parentCopy != null) { t.m_parent = parentCopy; parentCopy.m_children.Add(t); }
            map[src] = g; map[st] = t;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.m_children) CopyShell(child.m_gameObject, t, map, pairs);
            return g;
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        // Scripts: public and [SerializeField] fields, like Unity. Stand-ins (this assembly): every field.
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !IsSerialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, engine));
                }
            }
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).m_enabled = sb.m_enabled;
        }

        // Objects of the copied tree map to their copies, other Objects are shared; arrays and lists are copied element-wise;
        // deep: other plain objects are copied too (stand-in state), else they are shared.
        static object CopyValue(object v, Dictionary<object, object> map, bool deep)
        {
            if (v == null) return null;
            object seen;
            if (v is Object) return map.TryGetValue(v, out seen) ? seen : v;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (map.TryGetValue(v, out seen)) return seen;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, deep), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map, deep));
                return nl;
            }
            if (!deep || (t.Namespace != null && t.Namespace.StartsWith("System"))) return v;
            object n = RuntimeHelpers.GetUninitializedObject(t);
            map[v] = n;
            for (Type bt = t; bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(n, CopyValue(f.GetValue(v), map, deep));
            return n;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Unity's Time.time follows real elapsed game time. Here it is the frame count times
        /// FrameTime, so it stays 0 until the first Frame and is 0.1 after three Frame calls.
        /// </summary>
        public static float time { get { return PlayerLoop.s_time; } }
        /// <summary>
        /// Always 1/30 here, however long the frame took, unlike Unity's measured frame duration.
        /// </summary>
        public static float deltaTime { get { return PlayerLoop.FrameTime; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return PlayerLoop.mousePosition; } }
        /// <summary>
        /// Unlike Unity, where GetKey stays true for as long as the key is held, this gives the
        /// same as GetKeyDown: true only during the one Frame that follows PressKey.
        /// </summary>
        public static bool GetKey(KeyCode key) { return PlayerLoop.KeyNow(key); }
        public static bool GetKeyDown(KeyCode key) { return PlayerLoop.KeyNow(key); }
        // The scripts only ask about the left button (0).
        public static bool GetMouseButton(int button) { return PlayerLoop.s_mouseNow; }
        public static bool GetMouseButtonDown(int button) { return PlayerLoop.s_mouseNow && !PlayerLoop.s_mousePrev; }
        public static bool GetMouseButtonUp(int button) { return !PlayerLoop.s_mouseNow && PlayerLoop.s_mousePrev; }
    }

    // The scripts only ask about Escape.
    public enum KeyCode { Escape = 27 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, while in Unity Screen.width and Screen.height are read-only and follow
        /// the real window.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        /// <summary>
        /// Unity lists every supported full-screen resolution, while this stub always gives a
        /// single entry built from the current width and height.
        /// </summary>
        public static Resolution[] resolutions { get { return new[] { new Resolution { width = width, height = height } }; } }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { PlayerLoop.RequestLoad(name); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return PlayerLoop.RequestLoadAsync(levelName); }
        public static string loadedLevelName { get { return PlayerLoop.s_loadedLevelName; } }
        /// <summary>
        /// Only prints the URL, whereas Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// Prints and sets quitRequested for the host to read, and the loop keeps running for as
        /// long as the host calls Frame, whereas a built Unity player quits.
        /// </summary>
        public static void Quit() { Console.WriteLine("Quit"); PlayerLoop.quitRequested = true; }
    }
}
