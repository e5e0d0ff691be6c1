/*
 * Wraps one UIAsyncPvpChallengeSlotBase as a scroll-list item: Create registers the root with a
 * UIScrollList, _Awake builds the slot, and the enable, release and _Upate hooks each forward to
 * that slot.
 */
using UnityEngine;

public class UIAsyncPvpChallengeSlotRoot : UILItemRoot
{
	public UIAsyncPvpChallengeSlotBase		_itemSlot;
	
	public static string  GetDefaultName() { return "UIAsyncPvpChallengeSlotRoot"; }
	public static UIAsyncPvpChallengeSlotRoot Create(UIScrollList targetScroll)
	{
		// The two numbers are the fixed sizes passed to UILItemRoot.Create for this item type.
		UIAsyncPvpChallengeSlotRoot newRoot = UILItemRoot.Create<UIAsyncPvpChallengeSlotRoot>(GetDefaultName(), targetScroll, 255.0f, 400.0f);		
		return newRoot;
	}
	protected override void _Awake()
	{
		_itemSlot = new UIAsyncPvpChallengeSlotBase("slot", this, new Vector3(0.0f, 0.0f, -10.0f));	
	}
	protected override	void EnableChildObject()
	{
		_itemSlot.EnableChildObject();
	}
	protected override	void ReleaseChildObject()
	{
		_itemSlot.ReleaseChildObject();
	}
	protected override	void _Upate()
	{
		_itemSlot.Update();
	}
}
