using UnityEngine;

/// <summary>
/// Skill 0 for the networked elite golem; behaviour comes from ObdeniaMonsterSkillAction5Base.
/// </summary>
public class ObdeniaStonegolemSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaStonegolemSkillAction0State( MonsterRootBase owner ) : base(owner)
	{
	}
}
