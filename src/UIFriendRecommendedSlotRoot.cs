/*
 * Hosts one UIFriendRecommendedSlotBase per recommendation row, sized 1210 by 90, creating it in
 * _Awake and forwarding enable, release and update calls to it.
 */
using UnityEngine;

public class UIFriendRecommendedSlotRoot : UILItemRoot
{
	public UIFriendRecommendedSlotBase _itemSlot;

	public static string GetDefaultName()
	{
		return "UIFriendRecommendedSlotRoot";
	}

	public static UIFriendRecommendedSlotRoot Create(UIScrollList targetScroll)
	{
		UIFriendRecommendedSlotRoot root = UILItemRoot.Create<UIFriendRecommendedSlotRoot>(GetDefaultName(), targetScroll, 1210f, 90f);
		return root;
	}

	protected override void _Awake()
	{
		// The slot sits at z -10 inside the root.
		_itemSlot = new UIFriendRecommendedSlotBase("slot", this, new Vector3(0f, 0f, -10f));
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
