// The host side of the Unity engine stand-in (not Unity's API; the real engine has no such class):
// scenes built in plain code, prefabs, resources, the frame loop the host drives, input presses,
// application pause/quit, lookups by scene path, and a record of exceptions thrown by game code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Exceptions thrown by behaviours' messages, Invokes and coroutines (also logged to Console.Error).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Set by Application.Quit(); the host decides what to do (e.g. call Engine.Quit()).</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>True while a scene build, Engine.Prefab or Instantiate runs: Awake/OnEnable wait until it ends.</summary>
        internal static bool Building => s_BuildDepth > 0;
        internal static int FrameCount { get; private set; }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<KeyValuePair<string, Object>> s_Resources = new List<KeyValuePair<string, Object>>();
        internal static readonly HashSet<string> s_Buttons = new HashSet<string>();
        internal static HashSet<object> s_FramePress = new HashSet<object>();
        static HashSet<object> s_NextPress = new HashSet<object>();
        internal static int s_BuildDepth;
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static string s_PendingScene;
        static bool s_InFrame;

        sealed class Timer { public MonoBehaviour Target; public string Method; public double Due; public float Repeat; public bool Dead; }
        static readonly List<Timer> s_Timers = new List<Timer>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> s_Destroys = new List<(Object, double)>();

        // ---------------- host API ----------------

        /// <summary>Destroys everything (persistent objects too, without sending messages), forgets scenes,
        /// resources, buttons, timers and coroutines, sets time to 0 and timeScale to 1, drops the PlayerPrefs cache.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
            s_Objects.Clear(); s_Components.Clear(); s_Resources.Clear(); s_Scenes.Clear(); s_Buttons.Clear();
            s_FramePress.Clear(); s_NextPress.Clear(); s_Timers.Clear(); s_Coroutines.Clear(); s_Destroys.Clear();
            s_PendingScene = null; s_BuildDepth = 0; s_InFrame = false;
            Errors.Clear(); QuitRequested = false; FrameCount = 0;
            Time.ResetClock();
            PlayerPrefs.DropCache();
        }

        public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

        /// <summary>As SceneManager.LoadScene: during a frame (from game code) the load happens at the end of
        /// that frame; outside a frame (from the host) it happens at once. An unknown name throws at the call.</summary>
        public static void LoadScene(string name)
        {
            if (name is null || !s_Scenes.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been registered (Engine.RegisterScene).");
            if (s_InFrame) s_PendingScene = name; else DoLoadScene(name);
        }

        /// <summary>Takes go and its tree out of the scene: a prefab (no messages, not found, survives scene loads).</summary>
        internal static GameObject Asset(GameObject go)
        {
            Transform t = go.transform;
            if (t.m_Parent is object) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
            go.m_Asset = true;
            RefreshTree(go);
            return go;
        }

        /// <summary>Builds a prefab: objects created inside build get no Awake; the returned root becomes an Asset.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            GameObject go;
            s_BuildDepth++;
            try { go = build(); } finally { s_BuildDepth--; }
            Asset(go);
            if (!Building) FlushDeferred();
            return go;
        }

        /// <summary>An asset for Resources.Load(path) / LoadAll(folder) ("Folder/name").</summary>
        public static void RegisterResource(string path, Object asset) => s_Resources.Add(new KeyValuePair<string, Object>(path, asset));

        public static void SetupButton(string name) => s_Buttons.Add(name);
        public static void Press(string buttonName) => s_NextPress.Add(buttonName);
        public static void Press(KeyCode key) => s_NextPress.Add(key);

        /// <summary>One frame: time advances (dt x timeScale; unscaled by dt), Start for new behaviours, Update,
        /// Invoke timers, coroutines, end-of-frame destroys, then a scene load requested in the frame.</summary>
        public static void Step(float dt)
        {
            if (s_InFrame) throw new InvalidOperationException("Engine.Step called inside a frame.");
            s_InFrame = true;
            try
            {
                FrameCount++;
                Time.Advance(dt);
                // Presses queued by Press before this call become this frame's set. Presses made
                // during the frame go to the next one, and this frame's set is cleared when the
                // frame ends.
                s_FramePress = s_NextPress; s_NextPress = new HashSet<object>();
                // Because of this snapshot, behaviours created during this frame get neither Start
                // nor Update until the next Step.
                MonoBehaviour[] all = s_Components.OfType<MonoBehaviour>().ToArray();
                foreach (MonoBehaviour mb in all)
                {
                    if (mb.m_Destroyed || !mb.m_OnEnableSent || mb.m_Started) continue;
                    mb.m_Started = true;
                    if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
                }
                foreach (MonoBehaviour mb in all)
                    if (!mb.m_Destroyed && mb.m_OnEnableSent && mb.m_Started) Send(mb, "Update");
                RunTimers();
                RunCoroutines();
                RunDestroys();
            }
            finally { s_InFrame = false; s_FramePress.Clear(); }
            if (s_PendingScene is object) { string n = s_PendingScene; s_PendingScene = null; DoLoadScene(n); }
        }

        public static void Run(float seconds, float dt = 0.05f)
        {
            double done = 0;
            // The last step takes whatever time remains, so Run(0.12f) with the default dt steps
            // 0.05, 0.05 and 0.02. The 1e-6 slack keeps float rounding from adding an extra tiny
            // frame.
            while (done + 1e-6 < seconds) { float step = (float)Math.Min(dt, seconds - done); Step(step); done += step; }
        }

        /// <summary>OnApplicationPause(paused) to every behaviour on a live, active-in-hierarchy object.</summary>
        public static void Pause(bool paused) { foreach (MonoBehaviour mb in LiveBehaviours()) Send(mb, "OnApplicationPause", paused); }
        /// <summary>OnApplicationQuit to every behaviour on a live, active-in-hierarchy object; then PlayerPrefs.Save().</summary>
        public static void Quit() { foreach (MonoBehaviour mb in LiveBehaviours()) Send(mb, "OnApplicationQuit"); PlayerPrefs.Save(); }

        /// <summary>Live root objects (active or not) in creation order.</summary>
        public static GameObject[] Roots => s_Objects.Where(g => !g.m_Destroyed && !g.m_Asset && g.transform.m_Parent is null).ToArray();

        /// <summary>A live object (active or not) by scene path "Root/Child/Grandchild"; null if none.</summary>
        public static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject root in Roots)
            {
                if (root.name != first) continue;
                if (slash < 0) return root;
                Transform t = root.transform.Find(path.Substring(slash + 1));
                if (t is object) return t.gameObject;
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.m_Parent; t is object; t = t.m_Parent) path = t.name + "/" + path;
            return path;
        }

        // ---------------- internals ----------------

        static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            s_Components.OfType<MonoBehaviour>().Where(mb => !mb.m_Destroyed && mb.gameObject.IsLive && mb.gameObject.activeInHierarchy).ToArray();

        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject)))
                for (int i = 0; i < s_Objects.Count; i++)
                {
                    GameObject go = s_Objects[i];
                    if (go.IsLive && go.activeInHierarchy) yield return go;
                }
            for (int i = 0; i < s_Components.Count; i++)
            {
                Component c = s_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.gameObject.IsLive && c.gameObject.activeInHierarchy) yield return c;
            }
        }

        static void DoLoadScene(string name)
        {
            foreach (GameObject go in Roots) if (!go.m_Persistent) DestroyNow(go);
            Compact();
            Time.s_LevelTime = 0;
            s_BuildDepth++;
            try { s_Scenes[name](); } finally { s_BuildDepth--; }
            if (!Building) FlushDeferred();
        }

        // After a build: Awake then OnEnable for every active object, in creation order.
        static void FlushDeferred()
        {
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Refresh(mb);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (Building || go is null) return;
            foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
            foreach (Transform child in go.transform.m_Children.ToArray()) RefreshTree(child.gameObject);
        }

        // Brings a behaviour's Awake / OnEnable / OnDisable state in line with its object.
        internal static void Refresh(MonoBehaviour b)
        {
            if (Building || b.m_Destroyed || b.m_GameObject is null) return;
            GameObject go = b.m_GameObject;
            bool active = go.IsLive && go.activeInHierarchy;
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
                if (b.m_Destroyed) return;
                active = go.IsLive && go.activeInHierarchy;
            }
            bool want = active && b.m_Enabled;
            if (want && !b.m_OnEnableSent) { b.m_OnEnableSent = true; Send(b, "OnEnable"); }
            else if (!want && b.m_OnEnableSent) { b.m_OnEnableSent = false; Send(b, "OnDisable"); }
            if (!active) StopCoroutines(b, null, null);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived method of that name (any access level) taking no argument, or one bool.
        internal static MethodInfo FindMethod(Type type, string name, bool boolArg)
        {
            var key = (type, name, boolArg ? 1 : 0);
            if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
            Type[] args = boolArg ? new[] { typeof(bool) } : Type.EmptyTypes;
            for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (m is object) break;
            }
            return s_Methods[key] = m;
        }

        internal static object Send(MonoBehaviour b, string message, bool? arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), message, arg.HasValue);
            if (m is null) return null;
            return Call(b, m, message, arg.HasValue ? new object[] { arg.Value } : null);
        }

        static object Call(MonoBehaviour b, MethodInfo m, string what, object[] args)
        {
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { ReportError(b.GetType().Name + "." + what, e.InnerException ?? e); }
            catch (Exception e) { ReportError(b.GetType().Name + "." + what, e); }
            return null;
        }

        internal static void ReportError(string where, Exception e)
        {
            Console.Error.WriteLine("Exception in " + where + ": " + e);
            Errors.Add(e);
        }

        // ---- Invoke timers (scaled game time; fired even while the object is inactive) ----
        internal static void AddTimer(MonoBehaviour target, string method, float delay, float repeat)
        {
            if (target.m_Destroyed) return;
            s_Timers.Add(new Timer { Target = target, Method = method, Due = Time.s_Time + Math.Max(0f, delay), Repeat = repeat });
        }
        internal static void CancelTimers(MonoBehaviour target, string method)
        {
            foreach (Timer t in s_Timers) if (ReferenceEquals(t.Target, target) && (method is null || t.Method == method)) t.Dead = true;
        }
        internal static bool HasTimer(MonoBehaviour target, string method) =>
            s_Timers.Any(t => !t.Dead && ReferenceEquals(t.Target, target) && (method is null || t.Method == method));

        static void RunTimers()
        {
            foreach (Timer t in s_Timers.Where(t => !t.Dead && t.Due <= Time.s_Time).OrderBy(t => t.Due).ToArray())
            {
                if (t.Dead) continue;
                if (t.Target.m_Destroyed) { t.Dead = true; continue; }
                // A repeating timer moves on by one interval per firing. A frame longer than the
                // interval therefore fires it only once, and it catches up over later frames. A
                // repeat of zero or less makes it fire just once.
                if (t.Repeat > 0f) t.Due += t.Repeat; else t.Dead = true;
                MethodInfo m = FindMethod(t.Target.GetType(), t.Method, false);
                if (m is null) { Debug.LogError("Trying to Invoke method: " + t.Target.GetType().Name + "." + t.Method + " couldn't be called."); continue; }
                Call(t.Target, m, t.Method + " (Invoke)", null);
            }
            s_Timers.RemoveAll(t => t.Dead || t.Target.m_Destroyed);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine is null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !owner.gameObject.IsLive || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine which, IEnumerator root)
        {
            foreach (Coroutine co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner) && (which is null || ReferenceEquals(co, which)) && (root is null || ReferenceEquals(co.m_Root, root)))
                    co.m_Done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { ReportError(co.m_Owner.GetType().Name + " coroutine", e); co.m_Done = true; return; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = cur;
                co.m_YieldFrame = FrameCount;
                if (cur is WaitForSeconds w) co.m_WaitUntil = Time.s_Time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                // A WaitForSeconds never resumes in the frame it was yielded, even with zero
                // seconds, because the frame count must have moved on first.
                case WaitForSeconds _: return FrameCount > co.m_YieldFrame && Time.s_Time >= co.m_WaitUntil;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine other: return other.m_Done;
                default: return FrameCount > co.m_YieldFrame;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner.m_Destroyed) co.m_Done = true;
                if (!co.m_Done && Ready(co)) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null || obj.m_Destroyed) return;
            s_Destroys.Add((obj, Time.s_Time + Math.Max(0f, delay)));
        }

        static void RunDestroys()
        {
            // Destroys that come due while others are being carried out are done in the same
            // frame, in up to 100 passes. An example is one scheduled with no delay from
            // OnDestroy.
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_Destroys.Where(d => d.due <= Time.s_Time).ToArray();
                if (due.Length == 0) break;
                s_Destroys.RemoveAll(d => d.due <= Time.s_Time);
                foreach (var d in due) DestroyNow(d.obj);
            }
            Compact();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    SendDestroyMessages(go);
                    Transform t = go.transform;
                    t.m_Parent?.m_Children.Remove(t);
                    t.m_Parent = null;
                    MarkDestroyed(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) SendDestroyMessages(mb);
                    c.m_Destroyed = true;
                    c.gameObject.m_Components.Remove(c);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void SendDestroyMessages(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) SendDestroyMessages(mb);
            foreach (Transform child in go.transform.m_Children.ToArray()) SendDestroyMessages(child.gameObject);
        }

        static void SendDestroyMessages(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (mb.m_OnEnableSent) { mb.m_OnEnableSent = false; Send(mb, "OnDisable"); }
            StopCoroutines(mb, null, null);
            if (mb.m_Awoken) { mb.m_Awoken = false; Send(mb, "OnDestroy"); }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform child in go.transform.m_Children) MarkDestroyed(child.gameObject);
        }

        static void Compact()
        {
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
        }
    }
}
