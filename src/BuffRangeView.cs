/*
 * Plain data for one range overlay: shape kind, range, position, direction, color, and a display
 * time that defaults to half a second.
 */
using UnityEngine;

public class BuffRangeView
{
    public enum DrawType
    {
        None = -1,
        Circle = 0,
        Rectangle = 1,
    }

    public DrawType _DrawType;

    public float _Range;

    public Vector3 _Point = Vector3.zero;
    public Vector3 _Foward = Vector3.zero;
    public Color _Color = new Color(0f, 0f, 0f);
    public Vector3? _RealFoward = null;

    public float _Time = 0.5f;

}
