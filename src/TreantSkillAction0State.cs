/*
 * Skill 0 state for the treant, built entirely on MonsterSkillAction5Base.
 */
using UnityEngine;

public class TreantSkillAction0State : MonsterSkillAction5Base
{
	public TreantSkillAction0State(MonsterRootBase owner) : base(owner) { }
}
