/*
 * Return-to-spawn state for the minion, with all behaviour inherited from
 * MonsterReturnToSpawnPosState.
 */
using UnityEngine;

public class DragonuteMinionReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public DragonuteMinionReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}
}
