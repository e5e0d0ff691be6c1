/*
 * WillOWisp move-to-position state that only passes its owner to MonsterMoveToPositionState.
 */
using UnityEngine;

public class WillOWispMoveToPositionState : MonsterMoveToPositionState
{
	public WillOWispMoveToPositionState(MonsterRootBase owner) : base(owner)
	{

	}
}
