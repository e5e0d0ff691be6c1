/*
 * Holds a single UICommonModeSlotBase as one 750 by 100 row of a scroll list. It creates the slot
 * in _Awake and passes enable, release and per-frame update calls on to it.
 */
using UnityEngine;

public class UICommonModeSlotRoot : UILItemRoot
{
    public UICommonModeSlotBase _itemSlot;

    public static new string GetDefaultName()
    {
        return "UICommonModeSlotRoot";
    }

    public static UICommonModeSlotRoot Create(UIScrollList targetScroll)
    {
        UICommonModeSlotRoot uiRow = Create<UICommonModeSlotRoot>(GetDefaultName(), targetScroll, 750f, 100f);
        return uiRow;
    }

    protected override void _Awake()
    {
        _itemSlot = new UICommonModeSlotBase("slot", this, new Vector3(0f, 0f, -10f));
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
        _itemSlot.Update();
    }
}
