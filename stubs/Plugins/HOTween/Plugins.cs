// Stand-in for HOTween's (Holoville) property plug-ins: how a tweened value moves from its start
// to its end (a plain value, a Vector3 or one of its axes, a Color, a path of points).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
    /// <summary>Moves one property's value; the start is read from the target when the tween starts.</summary>
    public abstract class ABSTweenPlugin
    {
        internal readonly object endValue;
        internal readonly bool isRelative;

        protected ABSTweenPlugin(object endValue, bool isRelative)
        {
            this.endValue = endValue;
            this.isRelative = isRelative;
        }

        /// <summary>Takes the current value; a From tween runs from the given value back to it.</summary>
        internal abstract void Startup(object current, bool isFrom);

        /// <summary>The value at eased fraction f (f may leave 0..1 on overshooting eases).</summary>
        internal abstract object Evaluate(float f);

        /// <summary>How far the value travels, for speed-based tweens.</summary>
        internal abstract float Distance { get; }
    }

    /// <summary>Interpolates between two values of one type: numbers, Vector2/3/4, Color, Quaternion (by euler angles).</summary>
    public class PlugValue : ABSTweenPlugin
    {
        internal object start, end;
        bool asQuaternion;

        internal PlugValue(object endValue, bool isRelative) : base(endValue, isRelative) { }

        internal override void Startup(object current, bool isFrom)
        {
            object target = endValue;
            if (current is Quaternion q)
            {
                asQuaternion = true;
                current = q.eulerAngles;
                if (target is Quaternion tq) target = tq.eulerAngles;
            }
            target = EndFrom(current, target);
            if (isFrom) { start = target; end = current; }
            else { start = current; end = target; }
        }

        /// <summary>The end value for the given start (relative values add to it).</summary>
        internal virtual object EndFrom(object current, object value) =>
            isRelative ? Values.Add(current, Values.Convert(value, current)) : Values.Convert(value, current);

        internal override object Evaluate(float f)
        {
            object v = Values.Lerp(start, end, f);
            return asQuaternion ? Quaternion.Euler((Vector3)v) : v;
        }

        internal override float Distance => Values.Distance(start, end);
    }

    public class PlugVector3 : PlugValue
    {
        public PlugVector3(Vector3 endValue, bool isRelative = false) : base(endValue, isRelative) { }
    }

    public class PlugColor : PlugValue
    {
        public PlugColor(Color endValue, bool isRelative = false) : base(endValue, isRelative) { }
    }

    /// <summary>Arithmetic on the boxed values a tween moves.</summary>
    internal static class Values
    {
        public static object Lerp(object a, object b, float f)
        {
            switch (a)
            {
                case Vector3 v: { var w = (Vector3)b; return new Vector3(v.x + (w.x - v.x) * f, v.y + (w.y - v.y) * f, v.z + (w.z - v.z) * f); }
                case Vector2 v: { var w = (Vector2)b; return new Vector2(v.x + (w.x - v.x) * f, v.y + (w.y - v.y) * f); }
                case Color c: { var d = (Color)b; return new Color(c.r + (d.r - c.r) * f, c.g + (d.g - c.g) * f, c.b + (d.b - c.b) * f, c.a + (d.a - c.a) * f); }
                case float x: return x + ((float)b - x) * f;
                case double x: return x + ((double)b - x) * f;
                default:
                    // Whole numbers move by rounding.
                    double from = System.Convert.ToDouble(a), to = System.Convert.ToDouble(b);
                    return System.Convert.ChangeType(Math.Round(from + (to - from) * f), a.GetType());
            }
        }

        public static object Add(object a, object b)
        {
            switch (a)
            {
                case Vector3 v: return v + (Vector3)b;
                case Vector2 v: return v + (Vector2)b;
                case Color c: return c + (Color)b;
                default: return System.Convert.ChangeType(System.Convert.ToDouble(a) + System.Convert.ToDouble(b), a.GetType());
            }
        }

        /// <summary>Brings a given end value to the type of the property (an int given for a float, ...).</summary>
        public static object Convert(object value, object like) =>
            value == null || like == null || value.GetType() == like.GetType() || !(value is IConvertible)
                ? value : System.Convert.ChangeType(value, like.GetType());

        public static float Distance(object a, object b)
        {
            switch (a)
            {
                case Vector3 v: return (((Vector3)b) - v).magnitude;
                case Vector2 v: return (((Vector2)b) - v).magnitude;
                case Color _: return 1f;
                default: return (float)Math.Abs(System.Convert.ToDouble(b) - System.Convert.ToDouble(a));
            }
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    using Holoville.HOTween.Plugins.Core;

    /// <summary>Moves only the x (axis 0) or y (axis 1) of a Vector3 property.</summary>
    public abstract class PlugVector3Axis : PlugValue
    {
        readonly int axis;

        internal PlugVector3Axis(float endValue, bool isRelative, int axis) : base(endValue, isRelative) { this.axis = axis; }

        internal override object EndFrom(object current, object value)
        {
            var v = (Vector3)current;
            float to = (float)value;
            if (axis == 0) v.x = to + (isRelative ? v.x : 0f);
            else v.y = to + (isRelative ? v.y : 0f);
            return v;
        }
    }

    public class PlugVector3X : PlugVector3Axis
    {
        public PlugVector3X(float endValue, bool isRelative = false) : base(endValue, isRelative, 0) { }
    }

    public class PlugVector3Y : PlugVector3Axis
    {
        public PlugVector3Y(float endValue, bool isRelative = false) : base(endValue, isRelative, 1) { }
    }

    /// <summary>Moves a Vector3 property along the given points, starting from its current value,
    /// at an even speed along the path (straight segments, or a Catmull-Rom curve).</summary>
    public class PlugVector3Path : ABSTweenPlugin
    {
        readonly PathType pathType;
        Vector3[] points;
        float[] lengths; // length of the path up to each point
        const int CurveSteps = 10;

        public PlugVector3Path(Vector3[] path, bool isRelative = false, PathType pathType = PathType.Curve) : base(path, isRelative)
        {
            this.pathType = pathType;
        }

        internal override void Startup(object current, bool isFrom)
        {
            var start = (Vector3)current;
            var given = (Vector3[])endValue;
            var nodes = new List<Vector3> { start };
            foreach (var p in given) nodes.Add(isRelative ? start + p : p);
            if (isFrom) nodes.Reverse();
            if (pathType == PathType.Curve && nodes.Count > 2)
            {
                var sampled = new List<Vector3> { nodes[0] };
                for (int i = 0; i < nodes.Count - 1; i++)
                {
                    Vector3 p0 = nodes[Math.Max(i - 1, 0)], p1 = nodes[i], p2 = nodes[i + 1], p3 = nodes[Math.Min(i + 2, nodes.Count - 1)];
                    for (int s = 1; s <= CurveSteps; s++) sampled.Add(CatmullRom(p0, p1, p2, p3, s / (float)CurveSteps));
                }
                nodes = sampled;
            }
            points = nodes.ToArray();
            lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        internal override object Evaluate(float f)
        {
            float total = Distance;
            if (points.Length == 1 || total <= 0f) return points[points.Length - 1];
            float at = Math.Clamp(f, 0f, 1f) * total;
            int i = 1;
            while (i < points.Length - 1 && lengths[i] < at) i++;
            float seg = lengths[i] - lengths[i - 1];
            float u = seg > 0f ? (at - lengths[i - 1]) / seg : 1f;
            return points[i - 1] + (points[i] - points[i - 1]) * u;
        }

        internal override float Distance => lengths[lengths.Length - 1];
    }
}
