/*
 * Harpy move-to-position state that inherits MonsterMoveToPositionState with no changes.
 */
using UnityEngine;

public class HarpyMoveToPositionState : MonsterMoveToPositionState
{
	public HarpyMoveToPositionState(MonsterRootBase owner) : base(owner) { }
}
