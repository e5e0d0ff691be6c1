// Stand-in for Unity's engine (UnityEngine): Behaviour, MonoBehaviour, coroutines and yield instructions.
// Messages (Awake, OnEnable, Start, Update, ...) are found by reflection, public or not, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_gameObject != null && m_gameObject.Live && m_gameObject.activeInHierarchy)
                { if (value) OnActivated(); else OnDeactivated(false); }
            }
        }
        internal override void CopyFrom(Component src) => enabled = ((Behaviour)src).enabled;
        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;

        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The method `name` of o's class (or a base class) taking `argc` parameters, or null.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            lock (s_methods)
            {
                if (s_methods.TryGetValue(key, out var m)) return m;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length == argc && !mi.ContainsGenericParameters) { m = mi; break; }
                    if (m != null) break;
                }
                s_methods[key] = m;
                return m;
            }
        }

        // Calls the message `name` on o (with `arg` if the method takes one). Exceptions are logged, as Unity does.
        internal static bool Send(Object o, string name, object arg = null) => Call(o, name, arg, out _);
        internal static bool Call(Object o, string name, object arg, out object result)
        {
            result = null;
            var t = o.GetType();
            var m = FindMethod(t, name, 0);
            object[] args = null;
            if (arg != null)
            {
                var m1 = FindMethod(t, name, 1);
                if (m1 != null) { m = m1; args = new[] { arg }; }
            }
            if (m == null) return false;
            try { result = m.Invoke(o, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, o); }
            catch (ArgumentException e) { Debug.LogException(e, o); }
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_enabledCalled, m_started, m_startQueued;

        internal override void OnActivated()
        {
            if (!m_awoken) { m_awoken = true; Send(this, "Awake"); if (m_destroyed || !m_gameObject.activeInHierarchy) return; }
            if (enabled && !m_enabledCalled)
            {
                m_enabledCalled = true;
                Send(this, "OnEnable");
                if (!m_started && !m_startQueued) { m_startQueued = true; PlayerLoop.QueueStart(this); }
            }
        }
        internal override void OnDeactivated(bool byHierarchy)
        {
            if (byHierarchy) StopAllCoroutines();
            if (m_enabledCalled) { m_enabledCalled = false; Send(this, "OnDisable"); }
        }
        internal override void OnDestroyed()
        {
            StopAllCoroutines();
            CancelInvoke();
            if (m_awoken) Send(this, "OnDestroy");
            PlayerLoop.Unregister(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        /// <summary>
        /// A method that is not found gives null here with nothing logged, unlike Unity, which logs
        /// that the coroutine couldn't be started.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            Call(this, methodName, value, out var r);
            return r is IEnumerator e ? StartCoroutine(e, methodName) : null;
        }
        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (m_gameObject != null && !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => PlayerLoop.StopCoroutines(this, c => c.m_root == routine);
        public void StopCoroutine(Coroutine routine) => PlayerLoop.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => PlayerLoop.StopCoroutines(this, c => c.m_method == methodName);
        public void StopAllCoroutines() => PlayerLoop.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => PlayerLoop.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => PlayerLoop.CancelInvoke(this, methodName);
        public bool IsInvoking() => PlayerLoop.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => PlayerLoop.IsInvoking(this, methodName);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal float m_resumeAt;
        internal bool m_done;
        internal int m_lastFrame = -1;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
