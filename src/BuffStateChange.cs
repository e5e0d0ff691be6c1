/*
 * Buffs that put their receiver into a crowd-control state or push it with an outside force, then
 * end. StoneBuff and FrozenBuff only choose the three states that StateChangeBuff works with. The
 * other classes override Apply, call base.Apply first and return early if IsDie is true. The state
 * is picked by receiver kind: heroes must pass CheckAbleOverlapState and then follow the shared
 * GameInfo auto-play type and control type, AI puppets get AutoPlayer states, and other receivers
 * get Actor states. On its normal path every Apply sets _IsFinished, so each buff acts once
 * instead of ticking.
 */
using UnityEngine;
using System;
using EventType = Constants.EventType;
using ApraxicStateReplace = Constants.ApraxicStateReplace;

public class StoneBuff : StateChangeBuff
{
	public StoneBuff ( BuffEvent buffEvent, ObjectBase receiver ) : base ( buffEvent, receiver )
	{
		_state = Constants.ObjectState.ActorStone;
		// Both automatic fields take the same stone state; only the manual field uses the Actor
		// variant.
		_autoState = Constants.ObjectState.AutoPlayerStone;
		_autoBattleState = Constants.ObjectState.AutoPlayerStone;
	}
}

public class FrozenBuff : StateChangeBuff
{
	public FrozenBuff ( BuffEvent buffEvent, ObjectBase receiver ) : base ( buffEvent, receiver )
	{
		_state = Constants.ObjectState.ActorFrozen;
		_autoState = Constants.ObjectState.AutoPlayerFrozen;
		_autoBattleState = Constants.ObjectState.AutoPlayerFrozen;
	}
}

public class BashBuff : Buff
{
	public BashBuff ( BuffEvent buffEvent, ObjectBase receiver ) : base ( buffEvent, receiver )
	{
	}

	public override void Apply ()
	{
		base.Apply ();

		// A dead receiver returns here without setting _IsFinished.
		if ( IsDie () == true )
		{
			return;
		}

		if ( _Receiver == null || _ReceiveActor == null )
		{
			return;
		}

		if ( _Receiver.IsHero () == true )
		{
			// A hero that cannot take an overlapping state ends the buff with no state change.
			if ( _ReceiveActor.CheckAbleOverlapState () == false )
			{
				_IsFinished = true;
				return;
			}

			// In manual play the control type picks the state: MoveController gets ActorDamaged
			// and ScreenTouch gets AutoPlayerDamaged. Any other auto-play or control value changes
			// nothing, but the buff still finishes below.
			switch ( SingletonBase<GameInfo>.Instance._autoPlayType )
			{
			case AutoPlayType.None:
				{
					if ( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController )
					{
						_Receiver.ChangeState ( Constants.ObjectState.ActorDamaged, true );
					}
					else if ( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch )
					{
						_Receiver.ChangeState ( Constants.ObjectState.AutoPlayerDamaged, true );
					}
				}
				break;
			case AutoPlayType.Auto:
				{
					_Receiver.ChangeState ( Constants.ObjectState.AutoPlayerDamaged, true );
				}
				break;
			}

		}
		else if ( _Receiver.IsAIPuppet () == true )
		{
			_Receiver.ChangeState ( Constants.ObjectState.AutoPlayerDamaged, true );
		}
		else
		{
			// Receivers that are neither heroes nor AI puppets use the plain Actor damaged state.
			_Receiver.ChangeState ( Constants.ObjectState.ActorDamaged, true );
		}

		_IsFinished = true;
	}

}



public class MagnetBuff : Buff
{
	public MagnetBuff ( BuffEvent buffEvent, ObjectBase receiver ) : base ( buffEvent, receiver )
	{
	}

	public override void Apply ()
	{
		base.Apply ();

		if ( IsDie () == true )
		{
			return;
		}

		if ( _Receiver == null || _ReceiveActor == null )
		{
			return;
		}

		if ( _Receiver.IsHero () == true )
		{
			// Unlike BashBuff, a failed overlap check here does not return; it falls through and
			// finishes without a state change.
			if ( _ReceiveActor.CheckAbleOverlapState () == true )
			{
				switch ( SingletonBase<GameInfo>.Instance._autoPlayType )
				{
				case AutoPlayType.None:
					{
						if ( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController )
						{
							// Hero states go through _ReceiveActor, while the puppet and default
							// branches call ChangeState on _Receiver.
							_ReceiveActor.ChangeState ( Constants.ObjectState.ActorMagnet, true );
						}
						else if ( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch )
						{
							_ReceiveActor.ChangeState ( Constants.ObjectState.AutoPlayerMagnet, true );
						}
					}
					break;
				case AutoPlayType.Auto:
					{
						_ReceiveActor.ChangeState ( Constants.ObjectState.AutoPlayerMagnet, true );
					}
					break;
				}
			}
		}
		else if ( _Receiver.IsAIPuppet () == true )
		{
			_Receiver.ChangeState ( Constants.ObjectState.AutoPlayerMagnet, true );
		}
		else
		{
			_Receiver.ChangeState ( Constants.ObjectState.ActorMagnet, true );
		}

		_IsFinished = true;
	}
}

public class KnockBackBuff : Buff
{
	public KnockBackBuff ( BuffEvent buffEvent, ObjectBase receiver )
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

		if ( _Receiver == null || _ReceiveActor == null )
		{
			return;
		}

		// Outside forces on the receiver are stopped on every path past the null check, including
		// an Immunity result that changes no state.
		_ReceiveActor._MoveController.StopAllOutsideForce ();

		// Knockback pushes away from this origin: the explicit target position when one is set,
		// otherwise the sender's position. _BuffValue is passed along with it to ChangeState.
		Vector3	ReverseForceOrigin = _TargetPos.HasValue ? _TargetPos.Value : _Sender.transform.position;

		if ( _Receiver.IsHero () == true )
		{
			if ( _ReceiveActor.CheckAbleOverlapState () == true )
			{
				switch ( SingletonBase<GameInfo>.Instance._autoPlayType )
				{
					case AutoPlayType.None:
						{
							if ( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController )
							{
								_ReceiveActor.ChangeState ( Constants.ObjectState.ActorKnockBack, true, ReverseForceOrigin, _BuffValue );
							}
							else if ( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch )
							{
								_ReceiveActor.ChangeState ( Constants.ObjectState.AutoPlayerKnockback, true, ReverseForceOrigin, _BuffValue );
							}
						}
						break;
					case AutoPlayType.Auto:
						{
							_ReceiveActor.ChangeState ( Constants.ObjectState.AutoPlayerKnockback, true, ReverseForceOrigin, _BuffValue );
						}
						break;
				}
			}
		}
		else if ( _ReceiveActor.IsAIPuppet () == true )
		{
			_ReceiveActor.ChangeState ( Constants.ObjectState.AutoPlayerKnockback, true, ReverseForceOrigin, _BuffValue );
		}
		else if ( _Receiver.IsPuppet () == true )
		{
			_ReceiveActor.ChangeState ( Constants.ObjectState.ActorKnockBack, true, ReverseForceOrigin, _BuffValue );
		}
		else
		{
			// For other receivers, the knockback resistance read as ApraxicStateReplace decides
			// the result. Immunity ends with no state, Damaged swaps in ActorDamaged with the buff
			// value but no origin, and any other value knocks back.
			switch ( ( ApraxicStateReplace )_ReceiveActor._KnockBackResistance )
			{
				case ApraxicStateReplace.Immunity:
					_IsFinished = true;
					return;

				case ApraxicStateReplace.Damaged:
					_Receiver.ChangeState ( Constants.ObjectState.ActorDamaged, true, _BuffValue );
					break;

				default:
					_Receiver.ChangeState ( Constants.ObjectState.ActorKnockBack, true, ReverseForceOrigin, _BuffValue );
					break;
			}
		}

		_IsFinished = true;
	}
}

public class KnockBackWeakenBuff : Buff
{
	public KnockBackWeakenBuff ( BuffEvent buffEvent, ObjectBase receiver )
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

		if ( _Receiver == null || _ReceiveActor == null )
		{
			return;
		}

		// Unlike KnockBackBuff, existing outside forces are not stopped before the state change.
		Vector3	ReverseForceOrigin = _TargetPos.HasValue ? _TargetPos.Value : _Sender.transform.position;

		if ( _Receiver.IsHero () == true )
		{
			if ( _ReceiveActor.CheckAbleOverlapState () == true )
			{
				switch ( SingletonBase<GameInfo>.Instance._autoPlayType )
				{
					case AutoPlayType.None:
						{
							if ( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController )
							{
								_ReceiveActor.ChangeState ( Constants.ObjectState.ActorKnockBack, true, ReverseForceOrigin, _BuffValue );
							}
							else if ( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch )
							{
								_ReceiveActor.ChangeState ( Constants.ObjectState.AutoPlayerKnockback, true, ReverseForceOrigin, _BuffValue );
							}
						}
						break;
					case AutoPlayType.Auto:
						{
							_ReceiveActor.ChangeState ( Constants.ObjectState.AutoPlayerKnockback, true, ReverseForceOrigin, _BuffValue );
						}
						break;
				}
			}
		}
		else if ( _Receiver.IsAIPuppet () == true )
		{
			// Here AI puppets and plain puppets must also pass the overlap check, or they are left
			// unchanged.
			if ( _ReceiveActor.CheckAbleOverlapState () == true )
			{
				_ReceiveActor.ChangeState ( Constants.ObjectState.AutoPlayerKnockback, true, ReverseForceOrigin, _BuffValue );
			}
		}
		else if ( _Receiver.IsPuppet () == true )
		{
			if ( _ReceiveActor.CheckAbleOverlapState () == true )
			{
				_ReceiveActor.ChangeState ( Constants.ObjectState.ActorKnockBack, true, ReverseForceOrigin, _BuffValue );
			}
		}
		else
		{
			switch ( ( ApraxicStateReplace )_ReceiveActor._KnockBackResistance )
			{
				// Damaged resistance cancels this knockback entirely instead of replacing it with
				// a damaged state.
				case ApraxicStateReplace.Immunity:
				case ApraxicStateReplace.Damaged:
					_IsFinished = true;
					return;

				default:
					_Receiver.ChangeState ( Constants.ObjectState.ActorKnockBack, true, ReverseForceOrigin, _BuffValue );
					break;
			}
		}

		_IsFinished = true;
	}
}

public class OustBuff : Buff
{
	public OustBuff ( BuffEvent buffEvent, ObjectBase receiver ) : base ( buffEvent, receiver )
	{
	}

	public override void Apply ()
	{
		base.Apply ();

		if ( IsDie () == true )
		{
			return;
		}

		// A negative oust resistance makes the receiver immune; zero or a positive value
		// continues.
		if ( _ReceiveActor == null || _ReceiveActor._OustResistance < 0 )
		{
			_IsFinished = true;
			return;
		}

		// This test uses the distance before resistance. When that distance is zero or less, input
		// is blocked through InputBlock with AllowInputType.All instead of pushing.
		if ( _ReceiveActor._DefaultOustDistance + _BuffValue <= 0 )
		{
			InputBlock ( AllowInputType.All );
			_IsFinished = true;
			return;
		}

		// The push direction points from the sender, or from the target position when one is set,
		// to the receiver, flattened onto the XZ plane.
		Vector3	Direction = _Receiver.transform.position - _Sender.transform.position;

		if ( _TargetPos.HasValue == true )
			Direction = _Receiver.transform.position - _TargetPos.Value;

		Direction = new Vector3 ( Direction.x, 0f, Direction.z );

		// When the two positions coincide, the sender-minus-receiver vector is tried next and then
		// the receiver's backward direction, so a direction is still found.
		if ( Direction == new Vector3 ( 0f, 0f, 0f ) )
		{
			Direction = _Sender.transform.position - _Receiver.transform.position;
		}

		if ( Direction == new Vector3 ( 0f, 0f, 0f ) )
		{
			Direction = _Receiver.transform.rotation * Vector3.back;
		}

		Direction = Direction.normalized;

		// Example: default distance 3, buff value 2 and resistance 1 give 4; resistance 6 gives
		// -1, which the clamp below raises to 0.001.
		float	_OustDistance = _ReceiveActor._DefaultOustDistance + _BuffValue;

		if ( _ReceiveActor != null && _ReceiveActor._OustResistance > 0 )
			_OustDistance -= _ReceiveActor._OustResistance;

		_OustDistance = Mathf.Max ( 0.001f, _OustDistance );

		if ( _OustDistance > 0 )
		{
			// An earlier oust force from the same sender at Oust priority is stopped before the
			// new one is applied.
			_ReceiveActor._MoveController.StopOutsideForce ( _Sender._UniqueCode, ( int )Constants.Priority.Oust );
			// The push lasts the default oust time plus the buff's total time, at least 0.001
			// seconds, and moves by length rather than velocity.
			_ReceiveActor._MoveController.ReceiveOutsideForce(false, Direction, _OustDistance, Mathf.Max(0.001f, (_ReceiveActor._DefaultOustTime + _BuffTotalTime)), _Sender._UniqueCode, null, OutsideForce.MoveType.Length, (int)Constants.Priority.Oust);
		}

		_IsFinished = true;
	}
}

public class Oust2Buff : Buff
{
	public Oust2Buff ( BuffEvent buffEvent, ObjectBase receiver )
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

		if ( _ReceiveActor == null || _ReceiveActor._OustResistance < 0 )
		{
			_IsFinished = true;
			return;
		}

		if ( _ReceiveActor._DefaultOustDistance + _BuffValue <= 0 )
		{
			InputBlock ( AllowInputType.All );
			_IsFinished = true;
			return;
		}

		// The receiver is turned opposite to the sender's forward, so it faces the sender if the
		// sender was facing it.
		_Receiver.transform.forward = _Sender.transform.forward * -1f;

		Vector3	Direction = _Receiver.transform.position - _Sender.transform.position;

		if ( _TargetPos.HasValue == true )
			Direction = _Receiver.transform.position - _TargetPos.Value;

		Direction = new Vector3 ( Direction.x, 0f, Direction.z );
		Direction.Normalize ();

		// The push follows the sender's forward direction, whatever the two positions are.
		Direction = _Sender.transform.forward;

		if ( Direction == new Vector3 ( 0f, 0f, 0f ) )
		{
			Direction = _Receiver.transform.rotation * Vector3.back;
		}

		// Here the buff value is scaled by 0.01: default 3 and buff value 150 give 4.5 before
		// resistance.
		float	_OustDistance = _ReceiveActor._DefaultOustDistance + _BuffValue * 0.01f;

		if ( _ReceiveActor != null && _ReceiveActor._OustResistance > 0 )
			_OustDistance -= _ReceiveActor._OustResistance;

		_OustDistance = Mathf.Max ( 0.001f, _OustDistance );

		if ( _OustDistance > 0 )
		{
			_ReceiveActor._MoveController.StopOutsideForce ( _Sender._UniqueCode, ( int )Constants.Priority.Oust );
			// This is the same force call as in OustBuff, except that the first argument is true.
			_ReceiveActor._MoveController.ReceiveOutsideForce(true, Direction, _OustDistance, Mathf.Max(0.001f, _ReceiveActor._DefaultOustTime + _BuffTotalTime), _Sender._UniqueCode, null, OutsideForce.MoveType.Length, (int)Constants.Priority.Oust);
		}

		_IsFinished = true;
	}
}
