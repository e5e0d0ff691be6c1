using UnityEngine;

/// <summary>
/// Rests for the trap skill's delay, then breathes again at a target still first in its threat
/// list, or waits.
/// </summary>
public class DragonHeadAttackDelayState : DragonHeadBaseState
{
	protected float _attackDelay = 0f;

	public DragonHeadAttackDelayState(ObjectBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		int skill1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
		_attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill1, "delay");
		_owner._AnimationController.Play("idle", WrapMode.Loop);
	}

	public override void Update()
	{
		_attackDelay -= Time.deltaTime;
		if (_attackDelay >= 0f) return;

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
