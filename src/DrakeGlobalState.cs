/*
 * Reacts to damage buffs: the drake turns to the attacker when set to, a boss enters fury once
 * when HP reaches _changeFuryHp, and otherwise it enters Damaged when the damage motion check
 * allows it.
 */
using UnityEngine;
using Constants;

public class DrakeGlobalState : MonsterGlobalState
{
	public DrakeGlobalState(MonsterRootBase owner) : base(owner)
	{
		_afterTakeBuff = AfterTakeBuffDrake;
	}

	protected void AfterTakeBuffDrake(BuffEvent buffEvent)
	{
		if (Buff.IsDamageBuff(buffEvent._BuffCode))
		{
			if (_owner._IsLookAttacker)
				_owner.transform.LookAt(buffEvent._Owner.transform);

			if (!_owner._IsDie)
			{
				if (GameUtil.IsMarked((int)_owner._ExistType, (int)ActorExistType.Boss))
				{
					// Fury takes priority, so the hit that crosses the threshold plays no damage
					// motion.
					if (!_owner._bFuryState && _owner._CurrentHp <= _owner._changeFuryHp)
					{
						ChangeFuryState();
						_owner._bFuryState = true;
						return;
					}
				}

				if (!_owner.CheckChangeDamageMotionState())
					return;
					
				_owner.ChangeState(ObjectState.ActorDamaged);
			}
		}
	}
}
