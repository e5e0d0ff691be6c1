// Stand-in for HOTween's (Holoville) HOTween class: creates tweens and moves them each frame from the
// engine's update, through a hidden driver object.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        static HOTweenDriver driver;

        public static Tweener To(object target, float duration, TweenParms parms) => Start(new Tweener(target, duration, parms, false));

        public static Tweener To(object target, float duration, string propName, object endVal) =>
            To(target, duration, new TweenParms().Prop(propName, endVal));

        /// <summary>Tweens from the given values back to the current ones.</summary>
        public static Tweener From(object target, float duration, TweenParms parms) => Start(new Tweener(target, duration, parms, true));

        /// <summary>Tweens to the given values with an elastic overshoot.</summary>
        public static Tweener Punch(object target, float duration, TweenParms parms, float punchAmplitude = 0.5f, float punchPeriod = 0.1f) =>
            To(target, duration, parms.Ease(EaseType.EaseOutElastic, punchAmplitude, punchPeriod));

        public static Tweener Punch(object target, float duration, string propName, object endVal, float punchAmplitude = 0.5f, float punchPeriod = 0.1f) =>
            Punch(target, duration, new TweenParms().Prop(propName, endVal), punchAmplitude, punchPeriod);

        /// <summary>Jumps by the given values and shakes back to the current ones.</summary>
        public static Tweener Shake(object target, float duration, TweenParms parms, float shakeAmplitude = 0.1f, float shakePeriod = 0.12f) =>
            From(target, duration, parms.Ease(EaseType.EaseOutElastic, shakeAmplitude, shakePeriod));

        /// <summary>Kills the given tween or sequence, or every tween of the given target; returns how many.</summary>
        public static int Kill(object target)
        {
            int count = 0;
            foreach (var tween in tweens.ToArray())
            {
                if (ReferenceEquals(tween, target) || tween.HasTarget(target) && tween is Tweener)
                {
                    tween.killed = true;
                    tweens.Remove(tween);
                    count++;
                }
                else if (tween is Sequence sequence) sequence.Kill(target);
            }
            if (target is ABSTweenComponent component) component.killed = true;
            return count;
        }

        /// <summary>True while the target has a tween playing (not paused, not complete).</summary>
        public static bool IsTweening(object target)
        {
            foreach (var tween in tweens)
                if (!tween.isPaused && !tween.killed && !tween.completed && (ReferenceEquals(tween, target) || tween.HasTarget(target))) return true;
            return false;
        }

        /// <summary>Sends the target's tweens to their end.</summary>
        public static int Complete(object target) => ForTarget(target, t => t.Complete());

        /// <summary>Restarts every tween.</summary>
        public static int Restart(bool skipDelay = false) => ForTarget(null, t => t.Restart(skipDelay));

        /// <summary>Restarts the target's tweens.</summary>
        public static int Restart(object target) => ForTarget(target, t => t.Restart(false));

        static int ForTarget(object target, System.Action<ABSTweenComponent> action)
        {
            int count = 0;
            foreach (var tween in tweens.ToArray())
            {
                if (target != null && !ReferenceEquals(tween, target) && !(tween is Tweener && tween.HasTarget(target))) continue;
                action(tween);
                count++;
            }
            return count;
        }

        static Tweener Start(Tweener tweener)
        {
            Add(tweener);
            return tweener;
        }

        internal static void Add(ABSTweenComponent tween)
        {
            if (driver == null)
            {
                var go = new GameObject("HOTween");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<HOTweenDriver>();
            }
            tweens.Add(tween);
        }

        internal static void Remove(ABSTweenComponent tween) => tweens.Remove(tween);

        /// <summary>Moves the tweens of one kind of update; complete ones are dropped.</summary>
        internal static void Update(UpdateType type, float dt)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.updateType != type || tween.killed) continue;
                if (tween.Update(dt)) tweens.Remove(tween);
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    /// <summary>The hidden object whose engine updates drive the tweens.</summary>
    internal class HOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            HOTween.Update(UpdateType.Update, Time.deltaTime);
            HOTween.Update(UpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
        }

        void LateUpdate() => HOTween.Update(UpdateType.LateUpdate, Time.deltaTime);

        void FixedUpdate() => HOTween.Update(UpdateType.FixedUpdate, Time.fixedDeltaTime);
    }
}
