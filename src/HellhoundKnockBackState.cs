/*
 * Hellhound knockback state; behaviour is MonsterKnockBackState's, with nothing overridden.
 */
using UnityEngine;


public class HellhoundKnockBackState: MonsterKnockBackState
{
	public HellhoundKnockBackState(MonsterRootBase owner) : base(owner)
	{
	} 
}
