/*
 * Skeleton minion death state; all behaviour is inherited from MonsterDieState.
 */
using UnityEngine;

public class SkeletonMinionDieState : MonsterDieState
{
	public SkeletonMinionDieState(MonsterRootBase owner)
		: base(owner)
	{

	}
}
