/*
 * Idle state for the minion, with all behaviour inherited from MonsterIdleState.
 */
using UnityEngine;

public class DragonuteMinionIdleState : MonsterIdleState
{
	public DragonuteMinionIdleState(MonsterRootBase owner) : base(owner)
	{
	}
}
