using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 전투 준비 State
/// </summary>
public class MagmaElementalPrepareCombatState : MonsterPrepareCombatState
{
	/// <summary>
	/// Uses the shared combat preparation behaviour unchanged.
	/// </summary>
	public MagmaElementalPrepareCombatState(MonsterRootBase owner) : base (owner)
	{
	}
}
