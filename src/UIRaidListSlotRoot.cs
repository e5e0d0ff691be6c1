/*
 * Scroll-list item at 310x520 hosting one UIRaidListSlotBase. _Awake creates the slot, and the
 * Enable, Release and update overrides forward to it, so _Awake must run before any of them.
 */
using UnityEngine;

public class UIRaidListSlotRoot : UILItemRoot {

	public UIRaidListSlotBase _itemSlot = null;
	
    public static string GetDefaultName() { 
        return "UIRaidListSlotRoot";
    }

	public static UIRaidListSlotRoot Create(UIScrollList targetScroll)
	{
		UIRaidListSlotRoot root = UILItemRoot.Create<UIRaidListSlotRoot>(GetDefaultName(),  targetScroll, 
					(float)310, (float)520);
		return root;
	}
	
	protected override void _Awake()
	{
		_itemSlot = new UIRaidListSlotBase("slot", this, new Vector3(0, 0, -10));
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
