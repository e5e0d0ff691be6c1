using UnityEngine;

/// <summary>
/// Empty subclass; all behaviour comes from ObdeniaMonsterSkillAction5Base.
/// </summary>
public class ObdeniaFiregolemSkillAction0State: ObdeniaMonsterSkillAction5Base
{
	public ObdeniaFiregolemSkillAction0State(MonsterRootBase owner) : base(owner)
	{ }
}
