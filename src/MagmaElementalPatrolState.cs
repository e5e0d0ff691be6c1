using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 패트롤 State
/// </summary>
public class MagmaElementalPatrolState : MonsterPatrolState
{
	/// <summary>
	/// Uses the shared monster patrol behaviour unchanged.
	/// </summary>
	public MagmaElementalPatrolState(MonsterRootBase owner) : base (owner)
	{
	}
}
