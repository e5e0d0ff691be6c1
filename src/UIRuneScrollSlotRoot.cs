/*
 * Scroll-list row holding one UIRuneScrollSlotBase, built by Setup at the row origin, and passing
 * enable, release and update calls on to it once it exists.
 */
using UnityEngine;

public class UIRuneScrollSlotRoot : UILItemRoot
{
    public UIRuneScrollSlotBase _slot;

    public static string GetDefaultName()
    {
        return "UIRuneScrollSlotRoot";
    }

    public UIRuneScrollSlotRoot() : base()
    {
    }

    public static UIRuneScrollSlotRoot Create(UIScrollList targetScroll)
    {
        // The row spans the scroll's viewable width and is 95 high; Setup runs right after
        // creation, so _slot stays null until then, which the null checks below allow for.
        var slotRoot = UILItemRoot.Create<UIRuneScrollSlotRoot>(UIRuneScrollSlotRoot.GetDefaultName(), targetScroll, targetScroll.viewableArea.x, 95f);
        slotRoot.Setup();

        return slotRoot;
    }

    public void Setup()
    {
        _slot = new UIRuneScrollSlotBase("slot", this, new Vector3(0, 0, 0));
    }

    protected override void EnableChildObject()
    {
        if (_slot != null)
        {
            _slot.EnableChildObject();
        }
    }

    protected override void ReleaseChildObject()
    {
        if (_slot != null)
        {
            _slot.ReleaseChildObject();
        }
    }

    public UIRuneScrollSlotBase GetEmptySlot()
    {
        // Returns the slot only while InsertSlot has not filled it, so callers get null for a row
        // already in use.
        return !_slot._isInit ? _slot : null;
    }

    protected override void _Upate()
    {
        // superclass의 unity C# 'Update'를 override 합니다.
        if (_slot != null)
        {
            _slot.Update();
        }
    }
}
