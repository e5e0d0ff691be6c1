/*
 * Obdenia hellhound chase state; all behaviour comes from ObdeniaMonsterChaseState unchanged.
 */
using UnityEngine;


public class ObdeniaHellhoundChaseState: ObdeniaMonsterChaseState
{
	public ObdeniaHellhoundChaseState(MonsterRootBase owner) : base(owner)
	{
	} 
}
