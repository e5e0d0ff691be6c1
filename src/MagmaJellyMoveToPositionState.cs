/*
 * Magma jelly move-to-position state, inheriting all behaviour from MonsterMoveToPositionState.
 */
using UnityEngine;

public class MagmaJellyMoveToPositionState : MonsterMoveToPositionState
{
	public MagmaJellyMoveToPositionState(MonsterRootBase owner): base(owner)
	{	
	}
}
