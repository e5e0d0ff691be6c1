using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// 마그마 엘리멘탈 스폰위치로 돌아가기 State
/// Return-to-spawn state for the magma elemental, unchanged from the shared monster behaviour.
/// </summary>
public class MagmaElementalReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	/// <summary>
	/// Uses the shared return-to-spawn behaviour unchanged.
	/// </summary>
	public MagmaElementalReturnToSpawnPosState(MonsterRootBase owner)
		:base(owner)
	{
	}
}
