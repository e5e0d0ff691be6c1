/*
 * Skill-0 state for the Obdenia magma elemental that adds nothing to
 * ObdeniaMonsterSkillAction5Base.
 */
using UnityEngine;

public class ObdeniaMagmaElementalSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaMagmaElementalSkillAction0State(MonsterRootBase owner) : base(owner) 
	{
	}
}
