/*
 * Wraps one UIMaterialSelectSlotBase as a 320 by 420 scroll list row. _Awake builds the slot at z
 * -10, and the enable, release and update calls are forwarded to it.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIMaterialSelectSlotRoot : UILItemRoot
{
	public UIMaterialSelectSlotBase _itemSlot = null;
	
	public static string GetDefaultName()
	{
		return "UIMaterialSelectSlotRoot";
	}
	
	public static UIMaterialSelectSlotRoot Create( UIScrollList targetScroll )
	{
		UIMaterialSelectSlotRoot root = UILItemRoot.Create<UIMaterialSelectSlotRoot>( GetDefaultName(), targetScroll, 320f, 420f );
		return root;
	}
	
	protected override void _Awake()
	{
		_itemSlot = new UIMaterialSelectSlotBase( "slot", this, new Vector3( 0f, 0f, -10f ) );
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
