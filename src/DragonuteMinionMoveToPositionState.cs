/*
 * Move-to-position state for the minion, with all behaviour inherited from
 * MonsterMoveToPositionState.
 */
using UnityEngine;

public class DragonuteMinionMoveToPositionState : MonsterMoveToPositionState
{
	public DragonuteMinionMoveToPositionState(MonsterRootBase owner) : base(owner)
	{
	}
}
