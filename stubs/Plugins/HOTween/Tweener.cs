// Stand-in for HOTween's (Holoville) tween components: ABSTweenComponent, Tweener and Sequence.
// Time is fed to them by HOTween's driver from the engine's update.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    /// <summary>Something that plays over time: a delay, then loops of one duration.</summary>
    public abstract class ABSTweenComponent
    {
        /// <summary>
        /// Only isPaused and Play are public in this stub. HOTween's own tween components also
        /// expose their timing (duration, elapsed, loops, timeScale and more) as public properties,
        /// and have public Pause, Restart, Complete and Kill methods; here the timing is internal
        /// fields, and Restart and Complete are internal.
        /// </summary>
        internal float duration, delay, timeScale = 1f;
        internal int loops = 1;
        internal LoopType loopType;
        internal UpdateType updateType;
        internal TweenDelegate.TweenCallback onStart, onUpdate, onComplete;
        internal bool started, completed, killed;
        internal float delayElapsed, elapsed;
        internal bool inSequence;

        public bool isPaused { get; internal set; }

        public void Play()
        {
            if (!completed && !killed) isPaused = false;
        }

        internal bool Infinite => loops < 0;
        internal float FullDuration => delay + duration * Math.Max(loops, 1);

        /// <summary>Advances by dt seconds of the engine's time; true once complete.</summary>
        internal bool Update(float dt)
        {
            if (killed || completed) return completed;
            if (isPaused) return false;
            dt *= timeScale;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return false;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!started)
            {
                // OnStart runs first: the game sets start values there (UIModeRound's punches).
                started = true;
                onStart?.Invoke();
                Startup();
            }
            elapsed += dt;
            bool done = !Infinite && elapsed >= duration * loops;
            if (done) elapsed = duration * loops;
            Render();
            onUpdate?.Invoke();
            if (done)
            {
                completed = true;
                isPaused = true;
                onComplete?.Invoke();
            }
            return completed;
        }

        /// <summary>Puts it back at its start and plays it again.</summary>
        internal virtual void Restart(bool skipDelay)
        {
            killed = false;
            completed = false;
            isPaused = false;
            delayElapsed = skipDelay ? delay : 0f;
            elapsed = 0f;
            if (started) Render();
        }

        /// <summary>Jumps to the end (not for endless loops).</summary>
        internal void Complete()
        {
            if (Infinite || completed || killed) return;
            delayElapsed = delay;
            isPaused = false;
            Update(duration * loops + 1f);
        }

        internal abstract void Startup();

        /// <summary>Shows the state at the current elapsed time.</summary>
        internal abstract void Render();

        /// <summary>The time inside the current loop, running backwards on the return of a yoyo loop.</summary>
        internal float LoopTime(out bool backwards)
        {
            backwards = false;
            if (duration <= 0f) return 0f;
            int loop = (int)(elapsed / duration);
            float t = elapsed - loop * duration;
            if (!Infinite && loop >= loops) { loop = loops - 1; t = duration; }
            if (loopType != LoopType.Restart && loop % 2 == 1) { backwards = true; t = duration - t; }
            return t;
        }

        internal abstract bool HasTarget(object target);
    }
}

namespace Holoville.HOTween
{
    /// <summary>Moves properties or fields of one target, found by name.</summary>
    public class Tweener : ABSTweenComponent
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal readonly object target;
        readonly bool isFrom;
        readonly bool speedBased;
        readonly EaseType easeType;
        readonly float amplitude, period;
        readonly List<KeyValuePair<MemberInfo, ABSTweenPlugin>> props = new List<KeyValuePair<MemberInfo, ABSTweenPlugin>>();

        internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
        {
            this.target = target;
            this.duration = duration;
            this.isFrom = isFrom;
            delay = parms.delay;
            loops = parms.loops == 0 ? 1 : parms.loops;
            loopType = parms.loopType;
            timeScale = parms.timeScale;
            updateType = parms.updateType;
            onStart = parms.onStart;
            onUpdate = parms.onUpdate;
            onComplete = parms.onComplete;
            easeType = parms.easeType;
            amplitude = parms.amplitude;
            period = parms.period;
            speedBased = parms.speedBased;
            foreach (var prop in parms.props)
            {
                var member = Find(target?.GetType(), prop.Key);
                if (member == null) Debug.LogWarning("HOTween: " + target + " has no property or field named " + prop.Key);
                else props.Add(new KeyValuePair<MemberInfo, ABSTweenPlugin>(member, prop.Value));
            }
            // A From tween shows its start value at once.
            if (isFrom) { Startup(); started = true; Render(); }
        }

        static MemberInfo Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, Members);
                if (property != null && property.CanRead && property.CanWrite) return property;
                var field = type.GetField(name, Members);
                if (field != null) return field;
            }
            return null;
        }

        object Get(MemberInfo m) => m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);

        void Set(MemberInfo m, object value)
        {
            if (m is PropertyInfo p) p.SetValue(target, value);
            else ((FieldInfo)m).SetValue(target, value);
        }

        internal override void Startup()
        {
            foreach (var prop in props) prop.Value.Startup(Get(prop.Key), isFrom);
            if (speedBased && props.Count > 0) duration = duration > 0f ? props[0].Value.Distance / duration : 0f;
        }

        internal override void Render()
        {
            // A destroyed engine object is no longer tweened.
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            float t = LoopTime(out bool backwards);
            float progress = duration > 0f ? t / duration : 1f;
            float f = backwards && loopType == LoopType.YoyoInverse
                ? 1f - Ease.Evaluate(easeType, 1f - progress, amplitude, period)
                : Ease.Evaluate(easeType, progress, amplitude, period);
            foreach (var prop in props) Set(prop.Key, prop.Value.Evaluate(f));
        }

        internal override bool HasTarget(object target) => ReferenceEquals(this.target, target);
    }

    /// <summary>Plays tweens, intervals and callbacks one after another. A new sequence waits for Play().</summary>
    public class Sequence : ABSTweenComponent
    {
        class Item { public float at; public ABSTweenComponent tween; public TweenDelegate.TweenCallback callback; public bool called; }

        readonly List<Item> items = new List<Item>();
        float rendered; // the time up to which the items have been played

        public Sequence()
        {
            isPaused = true;
            HOTween.Add(this);
        }

        /// <summary>
        /// This stub's Sequence can only add to its end: Append, AppendInterval and AppendCallback.
        /// HOTween's own Sequence can also add at the front or at a given time (Prepend, Insert and
        /// their interval and callback forms).
        /// </summary>
        public float Append(ABSTweenComponent tween)
        {
            HOTween.Remove(tween);
            tween.inSequence = true;
            items.Add(new Item { at = duration, tween = tween });
            if (!tween.Infinite) duration += tween.FullDuration;
            return duration;
        }

        public float AppendInterval(float interval)
        {
            duration += interval;
            return duration;
        }

        public float AppendCallback(TweenDelegate.TweenCallback callback)
        {
            items.Add(new Item { at = duration, callback = callback });
            return duration;
        }

        internal override void Startup() { }

        internal override void Render()
        {
            float now = LoopTime(out _);
            if (now < rendered) RestartItems();
            foreach (var item in items)
            {
                if (item.callback != null)
                {
                    if (!item.called && item.at <= now) { item.called = true; item.callback(); }
                }
                else if (now > item.at || (now == item.at && item.tween.FullDuration == 0f))
                {
                    float from = Math.Max(rendered - item.at, 0f);
                    item.tween.Update(now - item.at - from);
                }
            }
            rendered = now;
        }

        internal override void Restart(bool skipDelay)
        {
            RestartItems();
            base.Restart(skipDelay);
        }

        void RestartItems()
        {
            rendered = 0f;
            // Backwards, so the first tween of a property has the last word on its start value.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].called = false;
                items[i].tween?.Restart(false);
            }
        }

        internal override bool HasTarget(object target)
        {
            foreach (var item in items) if (item.tween != null && !item.tween.killed && item.tween.HasTarget(target)) return true;
            return false;
        }

        internal void Kill(object target)
        {
            foreach (var item in items) if (item.tween != null && item.tween.HasTarget(target)) item.tween.killed = true;
        }
    }
}
