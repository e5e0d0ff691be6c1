using UnityEngine;

/// <summary>
/// Flame Elemental 스킬액션0 상태 
/// </summary>
public class FlameElementalSkillAction0State : MonsterSkillAction5Base
{
	/// <summary>
	/// All behaviour comes from MonsterSkillAction5Base.
	/// </summary>
	public FlameElementalSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
