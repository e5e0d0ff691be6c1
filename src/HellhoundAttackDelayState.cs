/*
 * Hellhound attack-delay state; all behaviour comes from MonsterAttackDelayState unchanged.
 */
using UnityEngine;


public class HellhoundAttackDelayState: MonsterAttackDelayState
{
	public HellhoundAttackDelayState(MonsterRootBase owner) : base(owner)
	{
	} 
}
