using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 추적 상태
/// </summary>
public class MagmaElementalChaseState : MonsterChaseState
{
	/// <summary>
	/// Uses the shared chase behaviour unchanged.
	/// </summary>
	public MagmaElementalChaseState(MonsterRootBase owner) : base (owner)
	{
	}
}
