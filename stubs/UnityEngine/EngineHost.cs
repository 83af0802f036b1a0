// Stand-in for the Unity engine: the host's door. The engine's player loop (frames, messages, coroutines,
// destruction, scene loads) and what the host puts in or reads out (input, the text-only GUI, records of
// quits, links, ads and intents). Used by the example and the tests only; no Unity name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_sceneBuilders = new Dictionary<string, Action>();
        static readonly List<Action> s_later = new List<Action>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal static string s_activeScene = string.Empty;
        internal static string s_pendingScene;
        internal static AsyncOperation s_pendingAsync;
        internal static Touch[] s_touches = new Touch[0];
        static Touch[] s_nextTouches = new Touch[0];
        internal static string s_typed;
        internal static string s_pressed;

        /// <summary>Exceptions that scripts threw inside engine calls (logged, as Unity does).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>The labels GUILayout drew in the last frame.</summary>
        public static readonly List<string> Labels = new List<string>();
        public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
        public static Vector3 MousePosition;
        public static bool QuitRequested;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> AdsShown = new List<string>();
        /// <summary>Each intent an activity was asked to start: its action and data URI.</summary>
        public static readonly List<string[]> Intents = new List<string[]>();
        public static string PersistentDataPath;
        public static int ScreenWidth = 1280;
        public static int ScreenHeight = 720;

        /// <summary>Raised by Reset, for the other stand-ins' own state.</summary>
        internal static event Action Resetting;

        /// <summary>Destroys every object and clears the frame clock, input, records and scene builders.</summary>
        public static void Reset(string activeScene = "")
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.transform.parent == null) DestroyNow(go);
            s_objects.Clear();
            s_destroyQueue.Clear();
            s_sceneBuilders.Clear();
            s_later.Clear();
            s_pendingScene = null;
            s_pendingAsync = null;
            s_touches = s_nextTouches = new Touch[0];
            s_typed = s_pressed = null;
            Time.s_time = Time.s_deltaTime = 0;
            Time.s_frameCount = 0;
            Exceptions.Clear();
            Labels.Clear();
            HeldKeys.Clear();
            MousePosition = Vector3.zero;
            QuitRequested = false;
            OpenedUrls.Clear();
            AdsShown.Clear();
            Intents.Clear();
            AudioListener.pause = false;
            Camera.s_main = null;
            Application.ClearLogListeners();
            s_activeScene = activeScene;
            Resetting?.Invoke();
        }

        public static void RegisterScene(string sceneName, Action build) { s_sceneBuilders[sceneName] = build; }

        /// <summary>Opens a scene at once: the objects not kept on load go, and its builder runs.</summary>
        public static void OpenScene(string sceneName)
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.transform.parent == null && !go.m_keepOnLoad) DestroyNow(go);
            s_activeScene = sceneName;
            Action build;
            if (s_sceneBuilders.TryGetValue(sceneName, out build)) build();
        }

        /// <summary>Touches for the next frame only.</summary>
        public static void SetTouches(params Touch[] touches) { s_nextTouches = touches; }

        /// <summary>A tap at a screen point: a frame with the touch beginning, then one with it ending.</summary>
        public static void Tap(float x, float y)
        {
            MousePosition = new Vector3(x, y, 0);
            SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
            Step();
            SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Ended });
            Step();
        }

        /// <summary>The text the next GUILayout.TextField gives back.</summary>
        public static void TypeText(string text) { s_typed = text; }

        /// <summary>Presses the GUILayout button with this label in the next frame.</summary>
        public static void PressButton(string label) { s_pressed = label; }

        public static void Steps(int frames, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            float end = Time.s_time + seconds - deltaTime / 2;
            while (Time.s_time < end) Step(deltaTime);
        }

        /// <summary>Sends a message, such as OnApplicationPause or OnApplicationQuit, to every behaviour.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Live()) Call(b, message, args);
        }

        /// <summary>One frame of Unity's player loop.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.s_deltaTime = deltaTime;
            Time.s_time += deltaTime;
            Time.s_frameCount++;
            s_touches = s_nextTouches;
            s_nextTouches = new Touch[0];
            Action[] later = s_later.ToArray();
            s_later.Clear();
            foreach (Action a in later) a();

            foreach (MonoBehaviour b in Live())
            {
                if (!b.m_started && b.isActiveAndEnabled && !b.m_destroyed)
                {
                    b.m_started = true;
                    Call(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in Live())
                if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) Call(b, "Update", null);
            ResumeCoroutines(false);
            foreach (MonoBehaviour b in Live())
                if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) Call(b, "LateUpdate", null);
            // Unity advances animation between Update and LateUpdate, but here the engine's own
            // components tick only after LateUpdate, so LateUpdate still reads an Animator's
            // normalizedTime from before this frame's step.
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_components.ToArray())
                    if (!c.m_destroyed && (!(c is Behaviour bh) || bh.enabled)) c.EngineTick();
            }
            Labels.Clear();
            // Unity calls OnGUI several times a frame, once for each GUI event such as layout,
            // repaint and input. Here each live behaviour gets one call a frame, so Labels holds
            // that single pass, and a pressed button or typed text is seen by that call only.
            foreach (MonoBehaviour b in Live())
                if (b.isActiveAndEnabled && !b.m_destroyed) Call(b, "OnGUI", null);
            s_typed = s_pressed = null;
            ResumeCoroutines(true);

            // Unity finishes a destruction after the Update loop and before rendering. Here queued
            // objects whose time has come go only after OnGUI and the end-of-frame coroutines, so
            // both still see an object queued with no delay during this frame's Update.
            foreach (KeyValuePair<Object, float> kv in s_destroyQueue.ToArray())
            {
                if (kv.Value > Time.s_time) continue;
                s_destroyQueue.Remove(kv);
                DestroyNow(kv.Key);
            }
            string scene = s_pendingScene;
            // An async load here takes no loading time. It completes at the end of the first frame
            // in which its allowSceneActivation is true, where Unity loads in the background over
            // frames.
            AsyncOperation op = s_pendingAsync != null && s_pendingAsync.allowSceneActivation ? s_pendingAsync : null;
            if (scene == null && op != null) scene = op.m_scene;
            if (scene != null)
            {
                s_pendingScene = null;
                if (op != null) s_pendingAsync = null;
                OpenScene(scene);
                if (op != null) { op.m_isDone = true; op.m_progress = 1f; }
            }
        }

        internal static void Later(Action action) { s_later.Add(action); }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static List<GameObject> AllObjects() { return new List<GameObject>(s_objects); }

        internal static IEnumerable<Component> FindAll(Type type)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in FindAll(typeof(MonoBehaviour)))
                if (((MonoBehaviour)c).m_awoken) list.Add((MonoBehaviour)c);
            return list;
        }

        /// <summary>The behaviours of an object and its children that are live now.</summary>
        internal static List<Behaviour> LiveBehaviours(GameObject go)
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
                if (b.gameObject.activeInHierarchy) list.Add(b);
            return list;
        }

        internal static void ActivityChanged(GameObject go, List<Behaviour> before)
        {
            List<Behaviour> after = LiveBehaviours(go);
            foreach (Behaviour b in after)
            {
                if (before.Contains(b)) continue;
                if (!b.m_awoken) Awaken(b);
                else if (b.enabled && b is MonoBehaviour mb) Call(mb, "OnEnable", null);
            }
            foreach (Behaviour b in before)
            {
                if (after.Contains(b) || b.m_destroyed) continue;
                if (b is MonoBehaviour mb)
                {
                    if (b.enabled) Call(mb, "OnDisable", null);
                    mb.StopAllCoroutines();
                }
            }
        }

        internal static void Awaken(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.m_awoken) return;
            b.m_awoken = true;
            if (b is MonoBehaviour mb)
            {
                Call(mb, "Awake", null);
                if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
            }
        }

        /// <summary>Calls a method of the behaviour by name, private ones included; an IEnumerator result
        /// runs as a coroutine. Returns whether the behaviour has the method.</summary>
        internal static bool Call(MonoBehaviour b, string method, object[] args)
        {
            args = args ?? new object[0];
            Type type = b.GetType();
            string key = type.FullName + ":" + method + ":" + args.Length;
            MethodInfo mi;
            if (!s_methods.TryGetValue(key, out mi))
            {
                for (Type t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == method && m.GetParameters().Length == args.Length) { mi = m; break; }
                }
                s_methods[key] = mi;
            }
            if (mi == null) return false;
            try
            {
                object result = mi.Invoke(b, mi.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_owner = owner, m_routine = routine };
            owner.m_coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.m_routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || co.m_done)
            {
                co.m_done = true;
                co.m_owner.m_coroutines.Remove(co);
                return;
            }
            object y = co.m_routine.Current;
            co.m_wait = y;
            co.m_yieldFrame = Time.s_frameCount;
            if (y is WaitForSeconds w) co.m_until = Time.s_time + w.m_Seconds;
            else if (y is IEnumerator nested) co.m_wait = StartCoroutine(co.m_owner, nested);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour b in Live())
            {
                foreach (Coroutine co in b.m_coroutines.ToArray())
                {
                    if (co.m_done || b.m_destroyed || !b.gameObject.activeInHierarchy) continue;
                    object y = co.m_wait;
                    bool ready;
                    if (y is WaitForEndOfFrame) ready = endOfFrame;
                    else if (endOfFrame) ready = false;
                    else if (y is WaitForSeconds) ready = Time.s_time >= co.m_until;
                    else if (y is AsyncOperation op) ready = op.isDone;
                    else if (y is Coroutine inner) ready = inner.m_done;
                    else ready = Time.s_frameCount > co.m_yieldFrame;
                    if (ready) Advance(co);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.s_time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToArray())
                    if (!(c is Transform)) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.m_children.Remove(go.transform);
                go.transform.m_destroyed = true;
                go.m_destroyed = true;
                s_objects.Remove(go);
                return;
            }
            if (obj is Transform) return;
            if (obj is MonoBehaviour mb && mb.m_awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
                Call(mb, "OnDestroy", null);
                mb.StopAllCoroutines();
            }
            obj.m_destroyed = true;
            if (obj is Component comp) comp.gameObject.m_components.Remove(comp);
        }

        /// <summary>Copies an object with its children and components; references inside the copied
        /// hierarchy point at the copies, as Unity's Instantiate does.</summary>
        internal static Object Clone(GameObject src)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                if (!(kv.Value is Component c) || c is Transform) continue;
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    // Unity's Instantiate copies and remaps only serialized fields. Here every
                    // instance field declared below MonoBehaviour, private or not, is checked. Its
                    // references into the copied hierarchy are swapped for the copies, and array
                    // and generic-list fields get new collections holding the swapped items.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o) { if (map.TryGetValue(o, out Object m)) f.SetValue(c, m); }
                        else if (v is Array arr) { Array copy = (Array)arr.Clone(); MapList(copy, map); f.SetValue(c, copy); }
                        else if (v is IList list && f.FieldType.IsGenericType)
                        {
                            IList copy = (IList)Activator.CreateInstance(f.FieldType);
                            foreach (object e in list) copy.Add(e);
                            MapList(copy, map);
                            f.SetValue(c, copy);
                        }
                    }
                }
            }
            if (root.activeInHierarchy) ActivityChanged(root, new List<Behaviour>());
            return root;
        }

        static void MapList(IList list, Dictionary<Object, Object> map)
        {
            for (int i = 0; i < list.Count; i++)
                if (list[i] is Object o && map.TryGetValue(o, out Object m)) list[i] = m;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.m_active = src.m_active;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component copy = (Component)c.CloneShallow();
                copy.m_gameObject = go;
                if (copy is Behaviour b) b.m_awoken = false;
                if (copy is MonoBehaviour mb) { mb.m_started = false; mb.m_coroutines = new List<Coroutine>(); }
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_children)
            {
                if (child.m_destroyed) continue;
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }
    }
}
