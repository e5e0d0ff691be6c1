/*
 * Hosts one UIFriendListSlotBase per friend-list row, sized 1225 by 105 in the scroll list, and
 * forwards enable, release and update calls to it.
 */
using UnityEngine;

public class UIFriendListSlotRoot : UILItemRoot
{
	public UIFriendListSlotBase _itemSlot;

	public static string GetDefaultName()
	{
		return "UIFriendListSlotRoot";
	}

	public static UIFriendListSlotRoot Create(UIScrollList targetScroll)
	{
		UIFriendListSlotRoot root = UILItemRoot.Create<UIFriendListSlotRoot>(GetDefaultName(), targetScroll, 1225f, 105f);
		return root;
	}

	protected override void _Awake()
	{
		// Created once per root, offset to z -10.
		_itemSlot = new UIFriendListSlotBase("slot", this, new Vector3(0f, 0f, -10f));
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
