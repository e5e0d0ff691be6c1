using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 공격 딜레이 State
/// </summary>
public class MagmaElementalAttackDelayState : MonsterAttackDelayState
{
	/// <summary>
	/// Uses the shared attack delay behaviour unchanged.
	/// </summary>
	public MagmaElementalAttackDelayState(MonsterRootBase owner) : base (owner)
	{
	}
}
