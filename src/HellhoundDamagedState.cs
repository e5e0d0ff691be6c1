/*
 * Hellhound damaged state; all behaviour comes from MonsterDamagedState unchanged.
 */
using UnityEngine;


public class HellhoundDamagedState: MonsterDamagedState
{
	public HellhoundDamagedState(MonsterRootBase owner) : base(owner)
	{
	} 
}
