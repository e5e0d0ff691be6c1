using UnityEngine;

/// <summary>
/// One tab button of the activity screen's tab list (UIActivity.SetData).
/// </summary>
public class UIActivityButtonSlotRoot : UILItemRoot
{
	private UIActivityButtonSlotBase _itemSlot;

	private int z;

	public static string GetDefaultName()
	{
		return "UIActivityButtonSlotRoot";
	}

	/// <summary>
	/// The slot's data and screen are set right after creation, before its child is made.
	/// </summary>
	public static UIActivityButtonSlotRoot Create(UIActivity parentUI, ActivityButtonInfo activityButtonInfo, UIScrollList targetScroll, int width = 0, int height = 0, int z = -10)
	{
		UIActivityButtonSlotRoot root = UILItemRoot.Create<UIActivityButtonSlotRoot>(GetDefaultName(), targetScroll, width, height);
		root.z = z;
		root.GetItemSlot().data = activityButtonInfo;
		root.GetItemSlot().parentUI = parentUI;
		return root;
	}

	public UIActivityButtonSlotBase GetItemSlot()
	{
		// Made on first use, so the depth set by Create is the slot's.
		if (_itemSlot == null)
		{
			_itemSlot = new UIActivityButtonSlotBase("slot", this, new Vector3(0, 0, this.z));
		}
		return _itemSlot;
	}

	protected override void EnableChildObject()
	{
		if (_itemSlot != null)
		{
			_itemSlot.EnableChildObject();
		}
	}

	protected override void ReleaseChildObject()
	{
		if (_itemSlot != null)
		{
			_itemSlot.ReleaseChildObject();
		}
	}

	protected override void _Upate()
	{
		if (_itemSlot != null)
		{
			_itemSlot.Update();
		}
	}
}
