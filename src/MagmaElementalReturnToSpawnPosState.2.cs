using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 스폰위치로 돌아가기 State
/// </summary>
public class MagmaElementalReturnToSpawnPosState : MonsterReturnToSpawnPosState 
{
	/// <summary>
	/// Uses the shared return-to-spawn behaviour unchanged.
	/// </summary>
	public MagmaElementalReturnToSpawnPosState(MonsterRootBase owner) : base (owner)
	{		
	}
}
