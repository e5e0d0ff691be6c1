/*
 * Land shark attack delay that runs the base in Animation mode.
 */
using UnityEngine;

public class LandSharkAttackDelayState : MonsterAttackDelayState
{
	public LandSharkAttackDelayState(MonsterRootBase owner) : base(owner)
	{
		_stateType = MonsterAttackDelayState.StateType.Animation;
	}
}
