/*
 * Makes a fixed 244 by 54 row for the channel list and forwards enabling, release and per-frame
 * update to one channel slot created in _Awake at z -10; the row's owner reaches that slot through
 * the public _itemSlot field.
 */
using UnityEngine;

/// <summary>
/// One row of the channel list of the large chat (UIChatGroundChannel).
/// </summary>
public class UIChatChannelListSlotRoot : UILItemRoot
{
	public static string GetDefaultName()
	{
		return "UIChatChannelListSlotRoot";
	}

	public static UIChatChannelListSlotRoot Create(UIScrollList targetScroll)
	{
		return UILItemRoot.Create<UIChatChannelListSlotRoot>(UIChatChannelListSlotRoot.GetDefaultName(), targetScroll, 244f, 54f);
	}

	protected override void _Awake()
	{
		this._itemSlot = new UIChatChannelListSlotBase("slot", this, new Vector3(0f, 0f, -10f));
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

	public UIChatChannelListSlotBase _itemSlot;
}
