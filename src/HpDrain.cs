/*
 * Adds the buff value, truncated to int, to the receiver's HP once and finishes; a dead receiver
 * returns early.
 */
using UnityEngine;
using EventType = Constants.EventType;

public class HpDrain : Buff
{
	int			_drainValue;

	public HpDrain ( BuffEvent buffEvent, ObjectBase receiver )
		: base ( buffEvent, receiver )
	{
	}

	public override void Apply ()
	{
		base.Apply ();

		if ( IsDie () == true )
		{
			return;
		}

		_drainValue = ( int )_buffEvent._BuffValue;
		_ReceiveActor.AddHp(_drainValue, false);
		_IsFinished = true;
	}
}
