/*
 * Scroll-list item root, 454 by 55, holding a single UIVipSlotBase field created in _Awake at z
 * -10. It forwards enable and update calls to that slot, its release hook does nothing, and
 * GetEmptySlot returns the slot only until an item has been inserted.
 */
using UnityEngine;

public class UIVipSlotRoot : UILItemRoot
{
	public UIVipSlotBase _itemSlot;

	public static string GetDefaultName()
	{
		return "UIVipSlotRoot";
	}

	public static UIVipSlotRoot Create(UIScrollList targetScroll)
	{
		UIVipSlotRoot root = UILItemRoot.Create<UIVipSlotRoot>(UIVipSlotRoot.GetDefaultName(), targetScroll, 454f, 55f);
		return root;
	}

	protected override void _Awake()
	{
		this._itemSlot = new UIVipSlotBase("slot", this, new Vector3(0f, 0f, -10f));
	}

	protected override void EnableChildObject()
	{
		this._itemSlot.EnableChildObject();
	}

	protected override void ReleaseChildObject()
	{
	}

	public UIVipSlotBase GetEmptySlot()
	{
		if (!this._itemSlot._isInit)
		{
			return this._itemSlot;
		}
		return null;
	}

	protected override void _Upate()
	{
		this._itemSlot.Update();
	}
}
