/*
 * Hellhound return-to-spawn state; behaviour is MonsterReturnToSpawnPosState's, nothing
 * overridden.
 */
using UnityEngine;


public class HellhoundReturnToSpawnPosState: MonsterReturnToSpawnPosState
{
	public HellhoundReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	} 
}
