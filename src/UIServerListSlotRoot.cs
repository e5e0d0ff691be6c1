/*
 * Fixed-size scroll-list row, 250 by 75, holding one UIServerListSlotBase built in _Awake at z
 * -10, with enable, release and update calls passed on to that slot.
 */
using UnityEngine;
using Constants;

public class UIServerListSlotRoot : UILItemRoot
{
    public UIServerListSlotBase _itemSlot;

    public static string GetDefaultName()
    {
        return "UIServerListSlotRoot";
    }

    public UIServerListSlotRoot() : base()
    {
    }

    public static UIServerListSlotRoot Create(UIScrollList targetScroll)
    {
        // Width is a constant here instead of the scroll's viewable width used by the rune rows.
        var sizeX = 250;
        UIServerListSlotRoot slotRoot = UILItemRoot.Create<UIServerListSlotRoot>(UIServerListSlotRoot.GetDefaultName(), targetScroll, 
            sizeX, 75f);
        return slotRoot;
    }

    protected override void _Awake()
    {
        _itemSlot = new UIServerListSlotBase("slot", this, new Vector3(0, 0, -10));
    }

    protected override void EnableChildObject()
    {
        _itemSlot.EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        _itemSlot.ReleaseChildObject();
    }

    protected override void _Upate()
    {
        // superclass의 unity C# 'Update'를 override 합니다.
        _itemSlot.Update();
    }
}
