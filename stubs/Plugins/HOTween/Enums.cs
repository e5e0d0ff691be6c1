// Stand-in for HOTween's (Holoville) enums and callback delegate (the plug-in is absent).
namespace Holoville.HOTween
{
    /// <summary>Easing curves, in the order the game stores them as numbers in its data.</summary>
    public enum EaseType
    {
        Linear,
        EaseInSine, EaseOutSine, EaseInOutSine,
        EaseInQuad, EaseOutQuad, EaseInOutQuad,
        EaseInCubic, EaseOutCubic, EaseInOutCubic,
        EaseInQuart, EaseOutQuart, EaseInOutQuart,
        EaseInQuint, EaseOutQuint, EaseInOutQuint,
        EaseInExpo, EaseOutExpo, EaseInOutExpo,
        EaseInCirc, EaseOutCirc, EaseInOutCirc,
        EaseInElastic, EaseOutElastic, EaseInOutElastic,
        EaseInBack, EaseOutBack, EaseInOutBack,
        EaseInBounce, EaseOutBounce, EaseInOutBounce,
    }

    public enum LoopType { Restart, Yoyo, YoyoInverse }

    public enum PathType { Linear, Curve }

    /// <summary>Which engine update moves a tween; TimeScaleIndependentUpdate ignores Time.timeScale.</summary>
    public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}
