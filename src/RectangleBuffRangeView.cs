/*
 * Rectangle range data: a length plus the manager-created scene object.
 */
using UnityEngine;

public class RectangleBuffRangeView : BuffRangeView
{
    public float _Length = 0f;
    public GameObject _drawObj = null;

    public RectangleBuffRangeView()
    {
        _DrawType = BuffRangeView.DrawType.Rectangle;
    }
}
