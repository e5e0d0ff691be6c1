/*
 * Damaged state that adds nothing to the base monster damaged behavior.
 */
using UnityEngine;

public class DragonuteWizardDamagedState : MonsterDamagedState 
{
	public DragonuteWizardDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
}
