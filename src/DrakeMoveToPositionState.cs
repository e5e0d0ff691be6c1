/*
 * Drake move state; all behaviour comes from MonsterMoveToPositionState.
 */
using UnityEngine;
using Constants;

public class DrakeMoveToPositionState : MonsterMoveToPositionState
{
	public DrakeMoveToPositionState(MonsterRootBase owner) : base(owner)
	{
	}

}
