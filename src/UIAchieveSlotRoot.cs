/*
 * Builds a list row as wide as the scroll list's visible area and 110 high, and forwards enabling,
 * release and per-frame update to its single achievement slot, made in _Awake at z -10.
 */
using UnityEngine;

/// <summary>
/// One row of an achievement tab's list (UIAchieve).
/// </summary>
public class UIAchieveSlotRoot : UILItemRoot
{
	public UIAchieveSlotBase _itemSlot;

	public static string GetDefaultName()
	{
		return "UIAchieveSlotRoot";
	}

	public static UIAchieveSlotRoot Create(UIScrollList targetScroll)
	{
		return UILItemRoot.Create<UIAchieveSlotRoot>(UIAchieveSlotRoot.GetDefaultName(), targetScroll, targetScroll.viewableArea.x, 110f);
	}

	protected override void _Awake()
	{
		_itemSlot = new UIAchieveSlotBase("slot", this, new Vector3(0f, 0f, -10f));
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
