/*
 * Skeleton minion return-to-spawn state; all behaviour is inherited from
 * MonsterReturnToSpawnPosState.
 */
using UnityEngine;

public class SkeletonMinionReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public SkeletonMinionReturnToSpawnPosState(MonsterRootBase owner)
		: base(owner)
	{

	}
}
