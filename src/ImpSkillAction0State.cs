/*
 * Imp skill-0 state; inherits all behaviour from MonsterSkillAction5Base unchanged.
 */
using UnityEngine;

public class ImpSkillAction0State : MonsterSkillAction5Base
{
	public ImpSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
