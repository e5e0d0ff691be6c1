/*
 * Circle range data; the constructor tags it Circle and adds an angle.
 */
using UnityEngine;

public class CircleBuffRangeView : BuffRangeView
{
    public float _Angle = 0f;

    public CircleBuffRangeView()
    {
        _DrawType = BuffRangeView.DrawType.Circle;           
    }
}
