using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 지정된 위치로 이동 State
/// </summary>
public class MagmaElementalMoveToPositionState : MonsterMoveToPositionState
{
	/// <summary>
	/// Uses the shared move-to-position behaviour unchanged.
	/// </summary>
	public MagmaElementalMoveToPositionState(MonsterRootBase owner) : base (owner)
	{
		
	}
}
