// Stand-in for Unity's engine (UnityEngine): the player loop, and the one public host API of this stand-in.
//
// Host API (the program that plays the Unity player's part):
//   PlayerLoop.RegisterLevel(name, build)  - `build` creates the root objects/scripts of level `name`
//                                            (levels are numbered in registration order).
//   PlayerLoop.LoadFirstLevel(name)        - loads the first level at once.
//   PlayerLoop.RunFrame(dt)                - runs one frame with a fixed time step of dt seconds.
//   PlayerLoop.QuitRequested               - true once Application.Quit was called.
//   PlayerLoop.SetPaused(paused)           - sends OnApplicationPause(paused) to the scripts.
//   PlayerLoop.DataPath / PersistentDataPath / ResourcesPath - folders for Application and Resources
//                                            (defaults from UNITY_DATA_PATH, UNITY_PERSISTENT_DATA_PATH,
//                                            UNITY_RESOURCES_PATH, else folders under the current directory).
//   PlayerLoop.Feed(...)                   - feeds a touch or a key press (see Input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> s_destroy = new List<(Object, float)>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<(string name, Action build)> s_levels = new List<(string, Action)>();
        static string s_pendingLevel;
        static AsyncOperation s_pendingLevelOp;
        static bool s_quitSent;

        public static string DataPath = EnvDir("UNITY_DATA_PATH", "Data");
        public static string PersistentDataPath = EnvDir("UNITY_PERSISTENT_DATA_PATH", "PersistentData");
        public static string ResourcesPath = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
        static string EnvDir(string var, string fallback)
            => Environment.GetEnvironmentVariable(var) is string s && s.Length > 0 ? s : Path.Combine(Directory.GetCurrentDirectory(), fallback);

        public static bool QuitRequested { get; internal set; }

        /// <summary> Web requests (WWW) sent and not yet answered; a host that runs frames faster than real
        /// time waits for them, as the frames a real player would see pass while they travel. </summary>
        public static int RequestsInFlight => WWW.InFlight;

        public static void RegisterLevel(string name, Action build) => s_levels.Add((name, build));

        public static void LoadFirstLevel(string name)
        {
            s_pendingLevel = name;
            DoLoadLevel();
        }

        public static void RunFrame(float dt)
        {
            // What was destroyed between frames (a host's typed touch) is gone before this frame's
            // Update, as a touch handled within a frame has its destroys done at that frame's end.
            RunDestroys();
            Time.Advance(dt);
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate is sent exactly once per frame, before Update, whatever dt is, and
            // fixedDeltaTime never paces it here. Unity instead runs FixedUpdate zero or more
            // times per frame, to keep steps of fixedDeltaTime.
            foreach (var mb in Active()) Behaviour.Send(mb, "FixedUpdate");
            foreach (var mb in Active()) Behaviour.Send(mb, "Update");
            s_ticking.RemoveAll(t => ((Component)t).m_destroyed);
            foreach (var t in s_ticking.ToArray())
                if (((Component)t).m_gameObject.activeInHierarchy) t.Tick(Time.deltaTime);
            RunInvokes();
            RunCoroutines(false);
            foreach (var mb in Active()) Behaviour.Send(mb, "LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            if (s_pendingLevel != null && (s_pendingLevelOp == null || s_pendingLevelOp.allowSceneActivation)) DoLoadLevel();
            PlayerPrefs.Flush();
            if (QuitRequested && !s_quitSent)
            {
                s_quitSent = true;
                foreach (var mb in s_behaviours.ToArray()) Behaviour.Send(mb, "OnApplicationQuit");
                PlayerPrefs.Flush();
            }
        }

        public static void SetPaused(bool paused)
        {
            foreach (var mb in s_behaviours.ToArray()) if (!mb.m_destroyed) Behaviour.Send(mb, "OnApplicationPause", paused);
        }

        // Feeds one touch (fingerId, screen position, phase) for the next frame.
        public static void Feed(int fingerId, Vector2 position, TouchPhase phase) => Input.Queue(fingerId, position, phase);
        // Feeds a key press (down this frame, up the next).
        public static void Feed(KeyCode key) => Input.Queue(key);

        // ---- internals ----
        internal static IReadOnlyList<GameObject> SceneObjects => s_objects.ToArray();
        internal static void Register(GameObject go) { if (!s_objects.Contains(go)) s_objects.Add(go); }
        internal static void Unregister(GameObject go) => s_objects.Remove(go);
        static readonly List<ITicking> s_ticking = new List<ITicking>();
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) { if (!s_behaviours.Contains(mb)) s_behaviours.Add(mb); }
            else if (c is ITicking t && !s_ticking.Contains(t)) s_ticking.Add(t);
        }
        internal static void Unregister(MonoBehaviour mb) { s_behaviours.Remove(mb); s_pendingStart.Remove(mb); }
        internal static void QueueStart(MonoBehaviour mb) => s_pendingStart.Add(mb);

        static IEnumerable<MonoBehaviour> Active()
            => s_behaviours.ToArray().Where(mb => mb.m_started && !mb.m_destroyed && mb.enabled && mb.m_gameObject.activeInHierarchy);

        static void RunStarts()
        {
            while (s_pendingStart.Count > 0)
            {
                var batch = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (var mb in batch)
                {
                    mb.m_startQueued = false;
                    if (mb.m_destroyed || mb.m_started || !mb.isActiveAndEnabled) continue;
                    mb.m_started = true;
                    Behaviour.Call(mb, "Start", null, out var r);
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                }
            }
        }

        internal static void ScheduleDestroy(Object o, float t) => s_destroy.Add((o, Time.time + t));
        static void RunDestroys()
        {
            var due = s_destroy.Where(d => d.at <= Time.time).ToArray();
            s_destroy.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) if (!Object.IsNull(d.obj)) d.obj.DestroyNow();
        }

        // A type by its full name; an empty or unknown name gives null.
        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(name);
                if (t != null) return t;
            }
            return null;
        }

        // ---- levels ----
        internal static int LevelIndex(string name) => s_levels.FindIndex(l => l.name == name);
        internal static string LevelName(int index) => index >= 0 && index < s_levels.Count ? s_levels[index].name : null;
        internal static int LevelCount => s_levels.Count;
        internal static AsyncOperation RequestLevel(string name, bool additive)
        {
            s_pendingLevel = name;
            s_additive = additive;
            s_pendingLevelOp = new AsyncOperation();
            return s_pendingLevelOp;
        }
        static bool s_additive;
        static void DoLoadLevel()
        {
            var name = s_pendingLevel; var op = s_pendingLevelOp;
            s_pendingLevel = null; s_pendingLevelOp = null;
            int index = LevelIndex(name);
            if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            if (!s_additive)
                foreach (var go in s_objects.ToArray())
                    if (go.transform.m_parent == null && !go.m_dontDestroy && !go.m_destroyed) go.DestroyNow();
            s_additive = false;
            Application.SetLevel(name, index);
            Time.LevelLoaded();
            s_levels[index].build?.Invoke();
            foreach (var mb in s_behaviours.ToArray())
                if (mb.isActiveAndEnabled) Behaviour.Send(mb, "OnLevelWasLoaded", index);
            op?.Complete();
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_coroutines.ToArray())
                if (c.m_owner == (object)owner && which(c)) { c.m_done = true; s_coroutines.Remove(c); }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.m_done) continue;
                if (Object.IsNull(c.m_owner)) { c.m_done = true; s_coroutines.Remove(c); continue; }
                if (c.m_lastFrame == Time.frameCount && !(endOfFrame && c.m_wait is WaitForEndOfFrame)) continue;
                if ((c.m_wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!Ready(c)) continue;
                Step(c);
            }
        }
        static bool Ready(Coroutine c)
        {
            switch (c.m_wait)
            {
                case WaitForSeconds _: return Time.time >= c.m_resumeAt;
                case Coroutine other: return other.m_done;
                case WWW w: return w.isDone;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }
        static void Step(Coroutine c)
        {
            c.m_lastFrame = Time.frameCount;
            c.m_wait = null;
            while (!c.m_done)
            {
                var top = c.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_owner);
                    c.m_stack.Clear(); c.m_done = true; s_coroutines.Remove(c);
                    return;
                }
                if (!moved)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) { c.m_done = true; s_coroutines.Remove(c); }
                    continue;
                }
                var cur = top.Current;
                switch (cur)
                {
                    case WaitForSeconds w: c.m_wait = w; c.m_resumeAt = Time.time + w.m_Seconds; return;
                    case Coroutine _:
                    case WWW _:
                    case AsyncOperation _:
                    case WaitForEndOfFrame _: c.m_wait = cur; return;
                    case IEnumerator nested: c.m_stack.Push(nested); continue;
                    default: return;
                }
            }
        }

        // ---- Invoke / InvokeRepeating ----
        sealed class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
            => s_invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });
        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method)
            => s_invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
        static void RunInvokes()
        {
            foreach (var inv in s_invokes.ToArray())
            {
                if (Object.IsNull(inv.owner)) { s_invokes.Remove(inv); continue; }
                if (inv.at > Time.time || !s_invokes.Contains(inv)) continue;
                if (inv.rate >= 0f) inv.at += Mathf.Max(inv.rate, 0.0001f); else s_invokes.Remove(inv);
                Behaviour.Send(inv.owner, inv.method);
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (var mb in s_behaviours.ToArray()) if (mb.isActiveAndEnabled) Behaviour.Send(mb, message, arg);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// fixedTime always equals time in this stub. In Unity it is the start time of the latest
        /// fixed step, so it can lag behind time.
        /// </summary>
        public static float fixedTime => time;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// realtimeSinceStartup only adds up the dt values the host feeds, so it stands still
        /// between frames. In Unity it follows the wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        static float s_levelStart;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            deltaTime = Mathf.Min(dt, maximumDeltaTime) * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() => s_levelStart = time;
    }
}
