/*
 * Knock-back state that keeps the base monster knock-back behavior unchanged.
 */
using UnityEngine;

public class DragonuteWizardKnockBackState : MonsterKnockBackState
{
	public DragonuteWizardKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}
