/*
 * List-item root for a buff scroll list. Create adds a 48 by 48 item to the end of the list, and
 * Insert places one at the given index. _Awake builds a single UIBuffSlotBase named "slot" at z
 * -10, and enable, release and per-frame update calls all go to it.
 */
using UnityEngine;

public class UIBuffSlotRoot : UILItemRoot
{
	public UIBuffSlotBase _itemSlot;

	public UIBuffSlotRoot(){}

	public static string GetDefaultName()
	{
		return "UIBuffSlotRoot";
	}
	
	public static UIBuffSlotRoot Create(UIScrollList targetScroll)
	{
		UIBuffSlotRoot root = UILItemRoot.Create<UIBuffSlotRoot>(GetDefaultName(), targetScroll, 48f, 48f);
		return root;
	}

	public static UIBuffSlotRoot Insert(UIScrollList targetScroll, int index)
	{
		UIBuffSlotRoot root = UILItemRoot.Insert<UIBuffSlotRoot>(GetDefaultName(), targetScroll, 48f, 48f, index);
		return root;
	}

	protected override void _Awake()
	{
		_itemSlot = new UIBuffSlotBase("slot", this, new Vector3(0, 0, -10));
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
