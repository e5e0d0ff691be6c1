/*
 * Imp attack-delay state that only sets the inherited state type to Animation.
 */
using UnityEngine;

public class ImpAttackDelayState : MonsterAttackDelayState
{
	public ImpAttackDelayState(MonsterRootBase owner) : base(owner)
	{
		_stateType = MonsterAttackDelayState.StateType.Animation;
	}
}
