using UnityEngine;

/// <summary>
/// 몬스터 공격 딜레이 스테이트
/// </summary>
public class MonsterHandAttackDelayState : MonsterHandBaseState
{
	/// <summary>
	/// Counts down from the skill's "delay" value; Update changes state once it goes below zero.
	/// </summary>
	protected float _attackDelay = 0.0f;

#region State Method

	public MonsterHandAttackDelayState(ObjectBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._AnimationController.Play("idle", WrapMode.Loop);
		_owner.StopAtkSound();

		var skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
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
			// Attacks again only if the target is still top of the threat list, order level 1 or
			// lower.
			if (_owner._TargetObject == null || _owner._ThreatLevelList.GetOrderLevel(_owner._TargetObject._UniqueCode) > 1)
			{
				_owner.ChangeState(Constants.ObjectState.CommonIdle);
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.CommonAttack);
			}
		}
	}

	public override void Leave()
	{
		_attackDelay = 0.0f;
	}
#endregion // State Method
}
