using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Return-to-spawn state for the magma elemental, unchanged from the shared monster behaviour.
/// </summary>
public class MagmaElementalReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public MagmaElementalReturnToSpawnPosState(MonsterRootBase owner)
		:base(owner)
	{
	}
}
