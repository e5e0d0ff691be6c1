/*
 * Skeleton minion knockback state; all behaviour is inherited from MonsterKnockBackState.
 */
using UnityEngine;

public class SkeletonMinionKnockBackState : MonsterKnockBackState
{
	public SkeletonMinionKnockBackState(MonsterRootBase owner)
		: base(owner)
	{

	}
}
