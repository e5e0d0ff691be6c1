/*
 * Land shark skill-0 state using MonsterSkillAction5Base unchanged; only the elite registers it.
 */
using UnityEngine;

public class LandSharkSkillAction0State : MonsterSkillAction5Base
{
	public LandSharkSkillAction0State(MonsterRootBase owner) : base(owner) { }
}
