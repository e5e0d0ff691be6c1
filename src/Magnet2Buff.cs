/*
 * Pulls the receiver toward the sender, or toward the target position when one is set, with a
 * velocity-type outside force, then finishes at once.
 */
using UnityEngine;
using System;
using Constants;

public class Magnet2Buff : Buff
{
	public Magnet2Buff ( BuffEvent buffEvent, ObjectBase receiver ) : base ( buffEvent, receiver )
	{
	}

	public override void Apply ()
	{
		base.Apply ();

		if ( IsDie () == true )
		{
			return;
		}

		if ( _Receiver._MoveController == null )
		{
			_IsFinished = true;
			return;
		}

		Vector3	Direction = _Receiver.transform.position - _Sender.transform.position;

		if ( _TargetPos.HasValue == true && _TargetPos != null )
		{
			Direction = _Receiver.transform.position - _TargetPos.Value;
		}

		Direction = new Vector3 ( Direction.x, 0f, Direction.z );
		Direction.Normalize ();
		// Negating makes the vector point toward the source; a zero result falls back to the
		// receiver's backward direction.
		Direction *= -1f;

		if ( Direction == new Vector3 ( 0f, 0f, 0f ) )
		{
			Direction = _Receiver.transform.rotation * Vector3.back;
		}

		float	_Distance = 0f;

		switch ( _BuffVauleType )
		{
			case BuffValueType.Percent:
				{
					// Percent scales move speed: speed 5 and value 40 give 2; otherwise the value
					// times 0.01 is used.
					_Distance = _Receiver._MoveSpeed * _BuffValue * 0.01f;
				}
				break;
			default:
				{
					_Distance = _BuffValue * 0.01f;
				}
				break;
		}

		_Distance = Mathf.Max(0.001f, _Distance);	// 만에 하나 음의 값이 나올 수 있으니 최소 보장을 둔다.

		if ( _Distance > 0 )
		{
			_Receiver._MoveController.StopOutsideForce ( _Sender._UniqueCode, ( int )Priority.Magnet2 );
			// The force lasts at least 0.1 seconds and replaces any earlier Magnet2 force from the
			// same sender.
			_Receiver._MoveController.ReceiveOutsideForce( false, Direction, _Distance, Mathf.Max( 0.1f, _BuffTotalTime ), _Sender._UniqueCode, _Sender, OutsideForce.MoveType.Velocity, ( int )Priority.Magnet2 );
		}

		_IsFinished = true;
	}
}
