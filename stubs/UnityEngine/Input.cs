// Stand-in for Unity's engine (UnityEngine): Input. There is no device: nothing is pressed unless the host
// feeds a touch or a key through PlayerLoop.Feed; a fed touch also acts as mouse button 0.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static Touch[] s_touches = new Touch[0];
        static readonly List<Touch> s_queuedTouches = new List<Touch>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static readonly List<KeyCode> s_queuedKeys = new List<KeyCode>();
        static Vector3 s_mouse;

        internal static void Queue(int fingerId, Vector2 position, TouchPhase phase)
        {
            lock (s_queuedTouches) s_queuedTouches.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
        }
        internal static void Queue(KeyCode key) { lock (s_queuedKeys) s_queuedKeys.Add(key); }

        internal static void BeginFrame()
        {
            // A fed key is down (and held) for one frame and up the next.
            s_up.Clear();
            foreach (var k in s_down) s_up.Add(k);
            s_down.Clear();
            lock (s_queuedKeys) { foreach (var k in s_queuedKeys) { s_down.Add(k); s_up.Remove(k); } s_queuedKeys.Clear(); }
            lock (s_queuedTouches)
            {
                var prev = s_touches.ToDictionary(t => t.fingerId);
                s_touches = s_queuedTouches.Select(t =>
                {
                    if (prev.TryGetValue(t.fingerId, out var p)) t.deltaPosition = t.position - p.position;
                    return t;
                }).ToArray();
                s_queuedTouches.Clear();
            }
            if (s_touches.Length > 0) s_mouse = s_touches[0].position;
        }

        public static Vector3 mousePosition => s_mouse;
        public static int touchCount => s_touches.Length;
        public static Touch[] touches => (Touch[])s_touches.Clone();
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
        /// <summary>
        /// Both string overloads always give false, even for a fed key. Unity looks the named key
        /// up and throws an ArgumentException for an unknown name.
        /// </summary>
        public static bool GetKeyDown(string name) => false;
        public static bool GetKeyUp(string name) => false;
        static bool Touch0(TouchPhase p) => s_touches.Length > 0 && s_touches[0].phase == p;
        public static bool GetMouseButton(int button) => button == 0 && s_touches.Length > 0 && !Touch0(TouchPhase.Ended) && !Touch0(TouchPhase.Canceled);
        public static bool GetMouseButtonDown(int button) => button == 0 && Touch0(TouchPhase.Began);
        public static bool GetMouseButtonUp(int button) => button == 0 && (Touch0(TouchPhase.Ended) || Touch0(TouchPhase.Canceled));
    }
}
