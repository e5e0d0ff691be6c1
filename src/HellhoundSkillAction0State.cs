/*
 * Hellhound skill-0 state, taking all behaviour from MonsterSkillAction5Base unchanged.
 */
using UnityEngine;


public class HellhoundSkillAction0State: MonsterSkillAction5Base
{
	public HellhoundSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	} 
}
