using UnityEngine;


/// <summary>
/// Skill 0 state built on ObdeniaMonsterSkillAction5Base, with no changes of its own.
/// </summary>
public class ObdeniaHellhoundSkillAction0State: ObdeniaMonsterSkillAction5Base
{
	public ObdeniaHellhoundSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	} 
}
