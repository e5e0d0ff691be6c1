/*
 * Hellhound stun state; behaviour is MonsterStunState's, with nothing overridden.
 */
using UnityEngine;


public class HellhoundStunState: MonsterStunState
{
	public HellhoundStunState(MonsterRootBase owner) : base(owner)
	{
	} 
}
