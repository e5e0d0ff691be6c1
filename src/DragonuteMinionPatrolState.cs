/*
 * Patrol state for the minion, with all behaviour inherited from MonsterPatrolState.
 */
using UnityEngine;

public class DragonuteMinionPatrolState : MonsterPatrolState
{
	public DragonuteMinionPatrolState(MonsterRootBase owner) : base(owner)
	{
	}
}
