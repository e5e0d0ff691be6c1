/*
 * Scroll-list item root for daily list rows. _Awake creates one UIDailyListSlotBase child, and the
 * root forwards enable and per-frame update to it. Create passes 1230 and 286 to the base Create
 * with the target scroll.
 */
using UnityEngine;

public class UIDailyListSlotRoot : UILItemRoot
{
	#region Method
	public UIDailyListSlotRoot()
	{

	}

	public static string GetDefaultName()
	{
		return "UIDailyListSlotRoot";
	}

	public static UIDailyListSlotRoot Create(UIScrollList targetScroll)
	{
		UIDailyListSlotRoot root = UILItemRoot.Create<UIDailyListSlotRoot>(GetDefaultName(), targetScroll, 1230f, 286f);

		return root;
	}

	protected override void _Awake()
	{
		_itemSlot = new UIDailyListSlotBase("slot", this, new Vector3(0, 0f, -10f));
	}

	protected override void EnableChildObject()
	{
		if (_itemSlot == null)
		{
			return;
		}

		_itemSlot.EnableChildObject();
	}

	protected override void ReleaseChildObject()
	{
	}

	protected override void _Upate()
	{
		_itemSlot.Update();
	}
	#endregion

	public UIDailyListSlotBase _itemSlot;
}
