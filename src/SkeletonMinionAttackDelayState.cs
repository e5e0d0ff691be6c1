/*
 * Skeleton minion attack delay; all behaviour is inherited from MonsterAttackDelayState.
 */
using UnityEngine;


public class SkeletonMinionAttackDelayState : MonsterAttackDelayState
{
	public SkeletonMinionAttackDelayState(MonsterRootBase owner)
		: base(owner)
	{

	}
}
