/*
 * Elite-only skill-0 state that reuses MonsterSkillAction5Base with no overrides.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class HobGoblin_SwordmanSkillAction0State : MonsterSkillAction5Base
{
	public HobGoblin_SwordmanSkillAction0State(MonsterRootBase owner) : base(owner){}
}
