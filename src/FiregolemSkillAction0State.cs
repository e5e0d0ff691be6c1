/*
 * Firegolem skill 0 state that adds nothing to MonsterSkillAction5Base.
 */
using UnityEngine;

public class FiregolemSkillAction0State : MonsterSkillAction5Base
{
	public FiregolemSkillAction0State(MonsterRootBase owner)
		: base(owner)
	{
	}
}
