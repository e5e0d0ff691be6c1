/*
 * Die state that hands its owner straight to the base die state.
 */
using UnityEngine;

public class DragonuteWizardDieState : MonsterDieState 
{
	
	public DragonuteWizardDieState(MonsterRootBase owner) : base(owner)
	{
	}
}
