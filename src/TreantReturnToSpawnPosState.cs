/*
 * Return-to-spawn state for the treant, all logic from MonsterReturnToSpawnPosState.
 */
using UnityEngine;

public class TreantReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public TreantReturnToSpawnPosState(MonsterRootBase owner) : base(owner){}
}
