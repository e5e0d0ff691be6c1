/*
 * Skill 0 state whose whole behavior comes from MonsterSkillAction5Base.
 */
using UnityEngine;

public class DragonuteWizardSkillAction0State : MonsterSkillAction5Base
{
	public DragonuteWizardSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
