/*
 * Scroll-list row, 670 by 100, that owns one UICommonModeRewardSlotBase created in _Awake. It
 * forwards enable, release and per-frame update to that slot.
 */
using UnityEngine;

public class UICommonModeRewardSlotRoot : UILItemRoot
{
    public UICommonModeRewardSlotBase _itemSlot = null;

    public static new string GetDefaultName()
    {
        return "UICommonModeRewardSlotRoot";
    }

    public static UICommonModeRewardSlotRoot Create(UIScrollList targetScroll)
    {
        UICommonModeRewardSlotRoot root = UILItemRoot.Create<UICommonModeRewardSlotRoot>(GetDefaultName(), targetScroll, 670f, 100f);
        return root;
    }

	protected override void _Awake()
	{
        // The forwarding overrides dereference _itemSlot without a null check, so they depend on
        // _Awake having run first.
        _itemSlot = new UICommonModeRewardSlotBase("slot", this, new Vector3(0f, 0f, -10f));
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
