/*
 * A scroll-list row root that owns one UIAsyncPvpRewardSlotBase, created in _Awake. It forwards
 * enable, release and per-frame update to that slot, and Create builds the row for the given
 * scroll list.
 */
using UnityEngine;

public class UIAsyncPvpRewardSlotRoot : UILItemRoot
{
	public UIAsyncPvpRewardSlotBase _itemSlot;
	

	public static string GetDefaultName()
	{
		return "UIAsyncPvpRewardSlotRoot";
	}

	public static UIAsyncPvpRewardSlotRoot Create(UIScrollList targetScroll)
	{
		UIAsyncPvpRewardSlotRoot instance = UIAsyncPvpRewardSlotRoot.Create<UIAsyncPvpRewardSlotRoot>(UIAsyncPvpRewardSlotRoot.GetDefaultName(), targetScroll, 670, 100);
		return instance;
	}

	protected override void _Awake()
	{
		_itemSlot = new UIAsyncPvpRewardSlotBase("slot", this, new Vector3(0f, 0, -10f));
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
