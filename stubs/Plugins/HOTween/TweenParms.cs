// Stand-in for HOTween's (Holoville) TweenParms: the chained settings of a tween.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, ABSTweenPlugin>> props = new List<KeyValuePair<string, ABSTweenPlugin>>();
        internal EaseType easeType = EaseType.EaseOutQuad;
        internal float amplitude, period;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool speedBased;
        internal float timeScale = 1f;
        internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;
        internal TweenDelegate.TweenCallback onStart, onUpdate, onComplete;

        /// <summary>Tweens the named property or field of the target to the given value.</summary>
        public TweenParms Prop(string propName, object endVal) => Prop(propName, endVal, false);

        public TweenParms Prop(string propName, object endVal, bool isRelative) =>
            Prop(propName, new PlugValue(endVal, isRelative));

        public TweenParms Prop(string propName, ABSTweenPlugin plugin)
        {
            props.Add(new KeyValuePair<string, ABSTweenPlugin>(propName, plugin));
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            this.easeType = easeType;
            return this;
        }

        /// <summary>
        /// This overload is internal in this stub, so only this assembly can set the elastic
        /// amplitude and period, unlike HOTween's TweenParms, which offers it publicly.
        /// </summary>
        internal TweenParms Ease(EaseType easeType, float amplitude, float period)
        {
            this.amplitude = amplitude;
            this.period = period;
            return Ease(easeType);
        }

        public TweenParms Delay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>How many times the tween plays; -1 repeats for ever.</summary>
        public TweenParms Loops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        /// <summary>Takes the duration as a speed: units of change per second.</summary>
        public TweenParms SpeedBased(bool speedBased = true)
        {
            this.speedBased = speedBased;
            return this;
        }

        public TweenParms TimeScale(float timeScale)
        {
            this.timeScale = timeScale;
            return this;
        }

        public TweenParms UpdateType(UpdateType updateType)
        {
            this.updateType = updateType;
            return this;
        }

        public TweenParms OnStart(TweenDelegate.TweenCallback callback)
        {
            onStart = callback;
            return this;
        }

        public TweenParms OnUpdate(TweenDelegate.TweenCallback callback)
        {
            onUpdate = callback;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }
    }
}
