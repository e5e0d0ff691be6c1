/*
 * Attack-delay state that switches the base attack delay into its animation-driven mode when
 * constructed.
 */
using UnityEngine;

public class DragonuteWizardAttackDelayState : MonsterAttackDelayState 
{
	public DragonuteWizardAttackDelayState(MonsterRootBase owner) : base(owner)
	{
		_stateType = MonsterAttackDelayState.StateType.Animation;
	}
}
