/*
 * Wraps a one-element array of character info slots as a scroll row 125 high and as wide as the
 * list's viewable area. Enable and release are forwarded to each non-null slot, and update to
 * every slot.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIOtherPlayerCharactersInfoSlotRoot : UILItemRoot
{
	private UIOtherPlayerCharactersInfoSlotBase[] _slot = new UIOtherPlayerCharactersInfoSlotBase[1];

	public static string GetDefaultName()
	{
		return "UIOtherPlayerCharactersInfoSlotRoot";
	}

	public static UIOtherPlayerCharactersInfoSlotRoot Create( UIScrollList targetScroll )
	{
		UIOtherPlayerCharactersInfoSlotRoot root = UILItemRoot.Create<UIOtherPlayerCharactersInfoSlotRoot>( GetDefaultName(), targetScroll, targetScroll.viewableArea.x, 125f );
		return root;
	}

	protected override void _Awake()
	{
		_slot[0] = new UIOtherPlayerCharactersInfoSlotBase( "slot", this, new Vector3( 0f, 0f, 0f ) );
	}

	protected override void EnableChildObject()
	{
		for( int i = 0; i < _slot.Length; ++i ) 
		{
			if( _slot[i] != null )
			{
				_slot[i].EnableChildObject();
			}
		}
	}

	protected override void ReleaseChildObject()
	{
		for( int i = 0; i < _slot.Length; ++i ) 
		{
			if( _slot[i] != null )
			{
				_slot[i].ReleaseChildObject();
			}
		}
	}

	public UIOtherPlayerCharactersInfoSlotBase GetEmptySlot()
	{
		for( int i = 0; i < _slot.Length; ++i )
		{
			// Returns the first slot that InsertSlot has not filled, or null when every slot is in
			// use.
			if( _slot[i]._isInit == false ) {
				return _slot[i];
			}
		}

		return null;
	}

	public UIOtherPlayerCharactersInfoSlotBase GetSlot( int idx = 0 )
	{
		// An index at or past the array length returns null, for example GetSlot(1) with the
		// single slot.
		if( _slot.Length <= idx )
		{
			return null;
		}

		return _slot[idx];
	}

	protected override void _Upate()
	{
		for( int i = 0; i < _slot.Length; ++i )
		{
			_slot[i].Update();
		}
	}
}
