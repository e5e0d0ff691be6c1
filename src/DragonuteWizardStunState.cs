/*
 * Stun state whose SetAbnormalEffect override returns immediately, doing nothing.
 */
using UnityEngine;

public class DragonuteWizardStunState : MonsterStunState 
{	
	public DragonuteWizardStunState(MonsterRootBase owner) : base(owner)
	{
	}
	
	protected override void SetAbnormalEffect ()
	{
		return;
	}
}
