/*
 * Pulls the player toward the owner of the buff stored in _TempEvent at a constant speed of one
 * hundredth of the buff value, stopping within that owner's radius (at least 0.003). The hold
 * lasts the buff's total time; when the move completes it only stops moving, and the player stays
 * held until that time ends. With no buff or no owner it goes straight back to idle.
 */
using UnityEngine;

/// <summary>
/// Pulled toward the caster of a pulling attack until the move completes or the buff time ends.
/// </summary>
public class UserPlayerMagnetState : UserPlayerAbnormalState
{
	public UserPlayerMagnetState(Player owner) : base(owner)
	{
		_abnormalType = Constants.AbnormalType.Stun;
	}

	public override void Enter()
	{
		base.Enter();
		BuffEvent pull = _owner._TempEvent;
		if (pull == null || pull._Owner == null)
		{
			ChangeIdleState();
			return;
		}
		_owner._MoveController.MoveToTargetPositionConstVel(pull._Owner.transform.position, pull._Owner._Radius < 0.003f ? 0.003f : pull._Owner._Radius, pull._BuffValue * 0.01f);
		// Set after base.Enter, so it overrides any time SetActionValue gave.
		_abnormalTime = pull._BuffTotalTime;
	}

	public override void Leave()
	{
		base.Leave();
		_owner._MoveController.Stop();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt != null && evt._commonEventType == CommonEventType.MoveEvent && (evt as MoveEvent)._moveEventType == MoveEventType.Complete)
		{
			_owner._MoveController.Stop();
			return true;
		}
		return base.OnMessage(senderObj, evt);
	}
}
