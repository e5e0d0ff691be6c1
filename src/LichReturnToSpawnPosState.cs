/*
 * Return-to-spawn state for the lich, unchanged from the shared monster behaviour.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class LichReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public LichReturnToSpawnPosState(MonsterRootBase owner)
		:base(owner)
	{
	}
}
