// Stand-in for HOTween's (Holoville) easing equations: maps a tween's progress (0..1) to an eased fraction.
using System;

namespace Holoville.HOTween.Core.Easing
{
    internal static class Ease
    {
        const double Back = 1.70158;

        /// <summary>Eased fraction for progress t in 0..1; amplitude and period shape the elastic curves (0: default).</summary>
        public static float Evaluate(EaseType type, float t, float amplitude = 0f, float period = 0f)
        {
            double x = t;
            switch (type)
            {
                case EaseType.EaseInSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case EaseType.EaseOutSine: return (float)Math.Sin(x * Math.PI / 2);
                case EaseType.EaseInOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case EaseType.EaseInQuad: return In(x, 2);
                case EaseType.EaseOutQuad: return Out(x, 2);
                case EaseType.EaseInOutQuad: return InOut(x, 2);
                case EaseType.EaseInCubic: return In(x, 3);
                case EaseType.EaseOutCubic: return Out(x, 3);
                case EaseType.EaseInOutCubic: return InOut(x, 3);
                case EaseType.EaseInQuart: return In(x, 4);
                case EaseType.EaseOutQuart: return Out(x, 4);
                case EaseType.EaseInOutQuart: return InOut(x, 4);
                case EaseType.EaseInQuint: return In(x, 5);
                case EaseType.EaseOutQuint: return Out(x, 5);
                case EaseType.EaseInOutQuint: return InOut(x, 5);
                case EaseType.EaseInExpo: return x <= 0 ? 0f : (float)Math.Pow(2, 10 * (x - 1));
                case EaseType.EaseOutExpo: return x >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * x));
                case EaseType.EaseInOutExpo:
                    if (x <= 0 || x >= 1) return (float)x;
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case EaseType.EaseInCirc: return (float)(1 - Math.Sqrt(1 - x * x));
                case EaseType.EaseOutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case EaseType.EaseInOutCirc:
                    return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case EaseType.EaseInElastic: return 1f - Elastic(1 - x, amplitude, period);
                case EaseType.EaseOutElastic: return Elastic(x, amplitude, period);
                case EaseType.EaseInOutElastic:
                    return x < 0.5 ? (1f - Elastic(1 - 2 * x, amplitude, period)) / 2 : (1f + Elastic(2 * x - 1, amplitude, period)) / 2;
                // The Back curves always use the fixed overshoot and ignore amplitude, while
                // HOTween passes its overshoot-or-amplitude setting to them as the overshoot.
                case EaseType.EaseInBack: return (float)(x * x * ((Back + 1) * x - Back));
                case EaseType.EaseOutBack: return (float)(1 + (x - 1) * (x - 1) * ((Back + 1) * (x - 1) + Back));
                case EaseType.EaseInOutBack:
                    // Each half of this in-out Back curve uses the same overshoot as EaseInBack
                    // and EaseOutBack. HOTween follows Penner's equations and scales the overshoot
                    // by 1.525 for the in-out curve, so the swing is smaller here.
                    return x < 0.5 ? Evaluate(EaseType.EaseInBack, (float)(2 * x)) / 2 : (1 + Evaluate(EaseType.EaseOutBack, (float)(2 * x - 1))) / 2;
                case EaseType.EaseInBounce: return 1f - Bounce(1 - x);
                case EaseType.EaseOutBounce: return Bounce(x);
                case EaseType.EaseInOutBounce: return x < 0.5 ? (1f - Bounce(1 - 2 * x)) / 2 : (1f + Bounce(2 * x - 1)) / 2;
                default: return t;
            }
        }

        static float In(double x, int p) => (float)Math.Pow(x, p);
        static float Out(double x, int p) => (float)(1 - Math.Pow(1 - x, p));
        static float InOut(double x, int p) => (float)(x < 0.5 ? Math.Pow(2, p - 1) * Math.Pow(x, p) : 1 - Math.Pow(-2 * x + 2, p) / 2);

        /// <summary>Elastic ease-out: overshoots and settles on 1; amplitude scales the swing, period its length.</summary>
        static float Elastic(double x, float amplitude, float period)
        {
            if (x <= 0) return 0f;
            if (x >= 1) return 1f;
            double p = period > 0 ? period : 0.3, a = amplitude, s;
            if (a < 1) { a = 1; s = p / 4; }
            else s = p / (2 * Math.PI) * Math.Asin(1 / a);
            return (float)(a * Math.Pow(2, -10 * x) * Math.Sin((x - s) * 2 * Math.PI / p) + 1);
        }

        static float Bounce(double x)
        {
            const double n = 7.5625, d = 2.75;
            if (x < 1 / d) return (float)(n * x * x);
            if (x < 2 / d) { x -= 1.5 / d; return (float)(n * x * x + 0.75); }
            if (x < 2.5 / d) { x -= 2.25 / d; return (float)(n * x * x + 0.9375); }
            x -= 2.625 / d;
            return (float)(n * x * x + 0.984375);
        }
    }
}
