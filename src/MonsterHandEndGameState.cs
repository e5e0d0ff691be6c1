/*
 * Idle-style end state for the hand monster, plus a party-play set of hand states that share a
 * base gating play on IsPlayByOrder. The global state forces CommonEnd once the stage completes.
 * Idle moves to CommonReadyOrder while IsPlayByOrder is true, and otherwise attacks once a target
 * is set. After the skill's delay, the attack-delay state picks ReadyOrder, Idle or Attack.
 * ReadyOrder waits for IsPlayByOrder to turn false and then returns to Idle.
 */
using UnityEngine;
public class MonsterHandEndGameState : MonsterHandBaseState
{
#region State Method

	public MonsterHandEndGameState(ObjectBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner.StopAtkSound();
	    _owner._AnimationController.Play("idle", WrapMode.Loop);
	}
#endregion // State Method
}

public class ObdeniaMonsterHandBaseState : State<object>
{
	protected MonsterHand _owner;

	#region State Method

	public ObdeniaMonsterHandBaseState(ObjectBase owner)
	{
		// The cast gives null when the owner is not a MonsterHand, and IsPlayByOrder treats a null
		// owner as true.
		_owner = owner as MonsterHand;
	}

	/// <summary>
	/// Returns false only when the owner exists, its stage is not complete, and _NetMaster is set;
	/// every other case returns true.
	/// </summary>
	public bool IsPlayByOrder()
	{
		//스테이지 시작 이후 마스타가 아니면 공격 명령을 기다린다.
		if (_owner != null && !_owner.IsStageComplete() && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
		{
			return false;
		}

		return true;
	}
	#endregion // State Method
}

public class ObdeniaMonsterHandGlobalState : ObdeniaMonsterHandBaseState
{
	#region State Method

	public ObdeniaMonsterHandGlobalState(ObjectBase owner) : base(owner) { }

	public override void Update()
	{
		// Checking the current key stops CommonEnd from being re-entered on every frame.
		if (_owner.IsStageComplete() && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
		{
			_owner.ChangeState(Constants.ObjectState.CommonEnd);
		}
	}
	#endregion // State Method
}

public class ObdeniaMonsterHandIdleState : ObdeniaMonsterHandBaseState
{
	#region State Method

	public ObdeniaMonsterHandIdleState(ObjectBase owner) : base(owner) { }

	public override void Enter()
	{
		_owner._AnimationController.Play("idle", WrapMode.Loop);

		// May switch state straight from Enter, so Idle's Update only runs while IsPlayByOrder is
		// false.
		if (IsPlayByOrder())
		{
			_owner.ChangeState(Constants.ObjectState.CommonReadyOrder);
		}
	}

	public override void Update()
	{
		// Attacks only when play is not gated and SettingTarget reports success.
		if (!IsPlayByOrder() && _owner.SettingTarget())
		{
			_owner.ChangeState(Constants.ObjectState.CommonAttack);
		}
	}
	#endregion // State Method
}

public class ObdeniaMonsterHandAttackDelayState : ObdeniaMonsterHandBaseState
{
	protected float _attackDelay = 0.0f;

	#region State Method

	public ObdeniaMonsterHandAttackDelayState(ObjectBase owner)
        : base(owner) { }

	public override void Enter()
	{
		_owner.StopAtkSound();
		_owner._AnimationController.Play("idle", WrapMode.Loop);

		var skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
		// The delay comes from the row of the owner's first trap skill.
		_attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "delay");

	}

	public override void Update()
	{
		if (_attackDelay >= 0.0f)
		{
			_attackDelay -= Time.deltaTime;
		}

		//공격 딜레이에서 전부 끝나면 다시 공격상태로 변경 할지 판단.
		//딜레이 시간까지 타겟이 디텍트 범위에 있으면 계속 공격 상태로 체크.
		//타겟이 디텍트 범위 밖에 있으면 Idle로 상태 변경.
		if (_attackDelay < 0.0f)
		{
			// A missing target, or a threat order level above 1, means the hand does not attack
			// again. In either branch an active IsPlayByOrder gate sends it to ReadyOrder first.
			if (_owner._TargetObject == null || _owner._ThreatLevelList.GetOrderLevel(_owner._TargetObject._UniqueCode) > 1)
			{
				if (IsPlayByOrder())
				{
					_owner.ChangeState(Constants.ObjectState.CommonReadyOrder);
				}
				else
				{
					_owner.ChangeState(Constants.ObjectState.CommonIdle);
				}
			}
			else
			{
				if (IsPlayByOrder())
				{
					_owner.ChangeState(Constants.ObjectState.CommonReadyOrder);
				}
				else
				{
					_owner.ChangeState(Constants.ObjectState.CommonAttack);
				}
			}
		}
	}

	public override void Leave()
	{
		_attackDelay = 0.0f;
	}
	#endregion // State Method
}

public class ObdeniaMonsterHandEndGameState : ObdeniaMonsterHandBaseState
{
	#region State Method

	public ObdeniaMonsterHandEndGameState(ObjectBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner.StopAtkSound();
        _owner._AnimationController.Play("idle", WrapMode.Loop);
	}
	#endregion // State Method
}

public class ObdeniaMonsterHandReadyOrderState : ObdeniaMonsterHandBaseState
{
	#region State Method

	public ObdeniaMonsterHandReadyOrderState(ObjectBase owner)
        : base(owner) { }

	public override void Enter()
	{
		_owner.StopAtkSound();
		_owner._AnimationController.Play("idle", WrapMode.Loop);
	}

	public override void Update()
	{
		if (!IsPlayByOrder())
		{
			// Returns to Idle, which picks a target and attacks.
			_owner.ChangeState(Constants.ObjectState.CommonIdle);
		}
	}
	#endregion // State Method
}
