/*
 * Skill-0 state for the elite minion, adding nothing to MonsterSkillAction5Base.
 */
using UnityEngine;

public class DragonuteMinionSkillAction0State : MonsterSkillAction5Base
{
	public DragonuteMinionSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
