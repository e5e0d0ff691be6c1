/*
 * Runs all its logic in Enter, so it never lingers. It drops the current target from the threat
 * list and clears it. It then goes to an attack if an absolute attack is pending, and to
 * next-action thinking otherwise.
 */
using UnityEngine;
using Constants;



public class AutoBattlePlayerAttackAfterIdleState : AutoBattlePlayerStateBase
{
	protected float			_waitTime			= 0.0f;


	public AutoBattlePlayerAttackAfterIdleState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();

		if (_owner._TargetObject != null && _owner._TargetObject is Actor)
		{
			_owner._ThreatLevelList.RemoveTarget((Actor)_owner._TargetObject);
		}

		_owner.ChangeTarget(null);

		if (_owner.IsAbsoluteAttack() == true)
		{
			_owner.ChangeState( ObjectState.AutoPlayerAttack);
		}
		else
		{
			_owner.ChangeState(ObjectState.AutoPlayerNextActionThink);
		}
		
	}

	public override void Update()
	{
		if (CheckInput())
		{
			return;
		}
	}
}
