/*
 * Builds one row of a scrollable list around a single UIActivitySlotBase. Create stashes the
 * requested depth in a static field, creates the row, then gives the slot its reward data, parent
 * window and tab button. Update and enable calls on the row are passed on to that slot.
 */
using UnityEngine;

public class UIActivitySlotRoot : UILItemRoot
{
    private UIActivitySlotBase _itemSlot;

    private int z;

    private static int _pendingZ;

    public UIActivitySlotRoot()
        : base()
    {
    }

    public static string GetDefaultName()
    {
        return "UIActivitySlotRoot";
    }

    public static UIActivitySlotRoot Create(UIActivity parentUI, UIActivityButtonSlotRoot button, ActivityRewardInfo activityRewardInfo, UIScrollList targetScroll, int width = 0, int height = 0, int z = -10)
    {
        // _pendingZ is set only around UILItemRoot.Create so _Awake can read the depth when it
        // builds the slot; afterwards it returns to 0, so a row awakened any other way gets z 0.
        _pendingZ = z;
        UIActivitySlotRoot root = UILItemRoot.Create<UIActivitySlotRoot>(GetDefaultName(), targetScroll, width, height);
        _pendingZ = 0;
        root.z = z;
        root.GetItemSlot().data = activityRewardInfo;
        root.GetItemSlot().parentUI = parentUI;
        root.GetItemSlot().buttonSlotRoot = button;
        return root;
    }

    public UIActivitySlotBase GetItemSlot()
    {
        return _itemSlot;
    }

    protected override void _Awake()
    {
        this.z = _pendingZ;
        _itemSlot = new UIActivitySlotBase("slot", this, new Vector3(0, 0, this.z));
    }

    protected override void EnableChildObject()
    {
        if (_itemSlot != null)
        {
            _itemSlot.EnableChildObject();
        }
    }

    protected override void ReleaseChildObject()
    {
    }

    protected override void _Upate()
    {
        if (_itemSlot != null)
        {
            _itemSlot.Update();
        }
    }
}
