/*
 * Hellhound die state; all behaviour comes from MonsterDieState unchanged.
 */
using UnityEngine;


public class HellhoundDieState: MonsterDieState
{
	public HellhoundDieState(MonsterRootBase owner) : base(owner)
	{
	} 
}
