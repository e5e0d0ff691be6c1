using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 행동 선택 상태
/// </summary>
public class MagmaElementalNextActionThinkState : MonsterNextActionThinkState
{
	/// <summary>
	/// Uses the shared action selection unchanged.
	/// </summary>
	public MagmaElementalNextActionThinkState(MonsterRootBase owner) : base (owner)
	{
	}
}
