/*
 * Holds one secret-list slot at z -10 inside a 244 by 54 row of the given scroll list, and
 * forwards enable, release and per-frame update to that slot.
 */
using UnityEngine;

public class UIChatSecretListSlotRoot : UILItemRoot
{
	public static string GetDefaultName()
	{
		return "UIChatSecretListSlotRoot";
	}

	public static UIChatSecretListSlotRoot Create(UIScrollList targetScroll)
	{
		return UILItemRoot.Create<UIChatSecretListSlotRoot>(UIChatSecretListSlotRoot.GetDefaultName(), targetScroll, 244f, 54f);
	}

	protected override void _Awake()
	{
		this._itemSlot = new UIChatSecretListSlotBase("slot", this, new Vector3(0f, 0f, -10f));
	}

	protected override void EnableChildObject()
	{
		this._itemSlot.EnableChildObject();
	}

	protected override void ReleaseChildObject()
	{
		this._itemSlot.ReleaseChildObject();
	}

	protected override void _Upate()
	{
		this._itemSlot.Update();
	}

	public UIChatSecretListSlotBase _itemSlot;
}
