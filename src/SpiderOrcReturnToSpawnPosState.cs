/*
 * Uses MonsterReturnToSpawnPosState unchanged under a SpiderOrc-specific name.
 */
using UnityEngine;

public class SpiderOrcReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public SpiderOrcReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
		
	}
}
