/*
 * Scroll list item of 1220 by 95 that holds one guild row slot at z -10; enable, release and
 * per-frame update are passed straight to that slot, which gets its member through InsertItem.
 */
using UnityEngine;

public class UIGuildManagementSlotRoot : UILItemRoot
{
    public UIGuildManagementSlotBase _itemSlot;

    public static string GetDefaultName()
    {
        return "UIGuildManagementSlotRoot";
    }

    public static UIGuildManagementSlotRoot Create(UIScrollList targetScroll)
    {
        UIGuildManagementSlotRoot r = UIGuildManagementSlotRoot.Create<UIGuildManagementSlotRoot>(GetDefaultName(), targetScroll, 1220f, 95f);

        return r;
    }

    protected override void _Awake()
    {
        _itemSlot = new UIGuildManagementSlotBase("slot", this, new Vector3(0, 0, -10f));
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
