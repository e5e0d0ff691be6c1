/*
 * A werewolf skill-0 state that only passes its owner to MonsterSkillAction5Base.
 */
using UnityEngine;

public class WereWolfSkillAction0State : MonsterSkillAction5Base
{
	public WereWolfSkillAction0State (MonsterRootBase owner) : base(owner)
	{

	}
}
