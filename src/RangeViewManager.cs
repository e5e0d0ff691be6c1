/*
 * Collects range views into two lists, one for buff ranges and one for skill ranges, but only
 * while the switch set through OnOffAdd allows additions. Each rectangle view gets a child
 * GameObject placed at its point and facing its direction, and that object is stored back on the
 * view. Circle views are only listed. ClearViews empties both lists, or removes one draw type from
 * each.
 */
using UnityEngine;
using System.Collections.Generic;

public class RangeViewManager : SingletonGameObjectBase<RangeViewManager>
{
    /// <summary>
    /// When false, both add methods return at once and the view is dropped.
    /// </summary>
    protected bool _isAdd = true;

    List<BuffRangeView> _buffRangeViews = new List<BuffRangeView>();

    List<BuffRangeView> _skillRangeViews = new List<BuffRangeView>();

    public void ClearViews(BuffRangeView.DrawType type = BuffRangeView.DrawType.None)
    {
        switch(type)
        {
        case BuffRangeView.DrawType.None:
            {
                _buffRangeViews.Clear();
                _skillRangeViews.Clear();
            }
            break;
        default:
            {

                // Walks backward so RemoveAt never shifts entries still to be checked; with
                // matches at indices 0 to 2, it removes 2, then 1, then 0, and none is skipped.
                for(int i = _buffRangeViews.Count-1; i >= 0; i--)
                {
                    if(_buffRangeViews[i]._DrawType == type)
                    {
                        _buffRangeViews.RemoveAt(i);
                    }
                }

                for(int i = _skillRangeViews.Count-1; i >= 0; i--)
                {
                    if(_skillRangeViews[i]._DrawType == type)
                    {
                        _skillRangeViews.RemoveAt(i);
                    }
                }
                           
            }
            break;
        }

    }
    public void OnOffAdd(bool add)
    {
        _isAdd = add;
    }

    public void AddRangeView(BuffRangeView view)
    {
        if(!_isAdd)
        {
            return;
        }

        // A view whose DrawType is None matches no case and is not listed.
        switch(view._DrawType)
        {
        case BuffRangeView.DrawType.Circle:
            {
                _buffRangeViews.Add(view);
            }
            break;
        case BuffRangeView.DrawType.Rectangle:
            {
                // A Rectangle draw type is expected on a RectangleBuffRangeView, whose _drawObj
                // receives the new object.
                var rect = view as RectangleBuffRangeView;
                // The object is named from the view's hash code and parented under this manager's
                // transform.
                GameObject drawObj = new GameObject(rect.GetHashCode().ToString());
                drawObj.transform.parent = transform;
                drawObj.transform.position = rect._Point;
                drawObj.transform.forward = rect._Foward;
                rect._drawObj = drawObj;

                _buffRangeViews.Add(view);
            }
            break;
        }
    }

    public void AddSkillRangeView(BuffRangeView view)
    {
        if(!_isAdd)
        {
            return;
        }

        // Skill views display for 2 seconds, overriding the 0.5 default and any time the caller
        // set.
        view._Time = 2f;
        switch(view._DrawType)
        {
        case BuffRangeView.DrawType.Circle:
            {
                _skillRangeViews.Add(view);
            }
            break;
        case BuffRangeView.DrawType.Rectangle:
            {
                var rect = view as RectangleBuffRangeView;
                GameObject drawObj = new GameObject(rect.GetHashCode().ToString());
                drawObj.transform.parent = transform;
                drawObj.transform.position = rect._Point;
                drawObj.transform.forward = rect._Foward;
                rect._drawObj = drawObj;

                _skillRangeViews.Add(view);
            }
            break;
        }
    }

    void Update()
    {

    }
}
