/*
 * List-row root that owns one alchemy slot container and forwards enabling, release and per-frame
 * updates to it.
 */
using UnityEngine;

public class UIEquipAlchemySlotRoot : UILItemRoot
{
	public UIEquipAlchemySlotBase _itemSlot;

	public static string GetDefaultName ()
	{
		return "UIEquipAlchemySlotRoot";
	}

	public static UIEquipAlchemySlotRoot Create (UIScrollList targetScroll)
	{
		UIEquipAlchemySlotRoot uiRoot = UILItemRoot.Create<UIEquipAlchemySlotRoot> (GetDefaultName (),
				                                targetScroll,
				                                278.0f,
				                                520.0f);

		return uiRoot;
	}

	protected override void _Awake ()
	{
		// The slot is placed at z -10 relative to this root and only exists once _Awake has run,
		// which the forwarding overrides below rely on.
		_itemSlot = new UIEquipAlchemySlotBase ("slot", this, new Vector3 (0, 0, -10));
	}


	protected override void EnableChildObject ()
	{
		_itemSlot.EnableChildObject ();
	}

	protected override void ReleaseChildObject ()
	{
		_itemSlot.ReleaseChildObject ();
	}

	protected override void _Upate ()
	{
		_itemSlot.Update ();
	}
}
