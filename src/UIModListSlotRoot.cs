/*
 * Wraps one UIModListSlotBase as an 1100 by 153 scroll list row. _Awake builds it at z -10, and
 * the enable, release and update calls are forwarded to it unchanged.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIModListSlotRoot : UILItemRoot 
{
	public UIModListSlotBase _itemSlot = null;
	
	public static string GetDefaultName()
	{
		return "UIModListSlotRoot";
	}

	public static UIModListSlotRoot Create( UIScrollList targetScroll )
	{
		UIModListSlotRoot root = UILItemRoot.Create<UIModListSlotRoot>( GetDefaultName(), targetScroll, 1100f, 153f );
		return root;
	}

	protected override void _Awake()
	{
		_itemSlot = new UIModListSlotBase( "slot", this, new Vector3( 0f, 0f, -10f ) );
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
