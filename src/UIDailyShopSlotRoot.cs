/*
 * Scroll-list item root for daily shop rows. _Awake creates one UIDailyShopSlotBase child, and the
 * root forwards enable and per-frame update to it only when that child exists. Create passes 248
 * and 461 to the base Create with the target scroll.
 */
using UnityEngine;

public class UIDailyShopSlotRoot : UILItemRoot
{
	#region Method
	public UIDailyShopSlotRoot()
	{
		
	}

	public static string GetdefaultName()
	{
		return "UIDailyShopSlotRoot";
	}

	public static UIDailyShopSlotRoot Create(UIScrollList targetScroll)
	{
		UIDailyShopSlotRoot root = UILItemRoot.Create<UIDailyShopSlotRoot>(GetdefaultName(), targetScroll, 248f, 461f);

		return root;
	}

	protected override void _Awake()
	{
		_itemSlot = new UIDailyShopSlotBase("slot", this, new Vector3(0, 0f, -10f));
	}

	protected override void EnableChildObject()
	{
		if(_itemSlot != null)
		{
			_itemSlot.EnableChildObject();
		}
	}

	protected override void ReleaseChildObject()
	{
		
	}
	
	protected override void _Upate()
	{
		if(_itemSlot != null)
		{
			_itemSlot.Update();
		}
	}
	#endregion

	#region Variable
	public UIDailyShopSlotBase _itemSlot;
	#endregion
}
