/*
 * Waits out the owner's attack delay after each attack. It then attacks the same target again
 * while that target still has HP, or drops the target and asks for the next action.
 */
using UnityEngine;
using Constants;



public class AutoBattlePlayerAttackDelayState : AutoBattlePlayerStateBase
{
	protected float			time				= 0.0f;

	public AutoBattlePlayerAttackDelayState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();

		// The delay is copied on each Enter, so a change to _AttackDelayTime takes effect from the
		// next attack.
		time = _owner._AttackDelayTime;
	}

	public override void Update()
	{
		if (CheckInput())
		{
			return;
		}
			   
		// 딜레이 시간 감소.
		if (time > 0.0f)
		{
			// Because expiry is an else-if, the state acts on the frame after time reaches zero.
			// E.g. 0.05 left and a 0.1 s frame gives -0.05, and the next Update changes state.
			time -= Time.deltaTime;
		}

		// 딜레이 시간이 다 되면.
		else if (time <= 0.0f)
		{
			// 아직까지 타겟이 유효한데 죽지 않은 상태면.
			if (_owner._TargetObject != null && _owner._TargetObject._CurrentHp > 0)
			{
				// 공격 상태로 변경.
				_owner.ChangeState( ObjectState.AutoPlayerAttack);
			}
			// 타겟이 죽었으면.
			else
			{
				// A pending absolute attack keeps attacking even when the target is dead or
				// missing.
				if (_owner.IsAbsoluteAttack() == true)
				{
					_owner.ChangeState( ObjectState.AutoPlayerAttack);
				}
				else
				{
					if (_owner._TargetObject != null && _owner._TargetObject is Actor)
					{
						_owner._ThreatLevelList.RemoveTarget((Actor)_owner._TargetObject);
					}

					_owner.ChangeTarget(null);

					_owner.ChangeState(ObjectState.AutoPlayerNextActionThink);
				}
			}
		}
	}
}
