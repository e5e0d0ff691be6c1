/*
 * Gives BloodGagoyle skill slot 0, with all behaviour inherited from MonsterSkillAction5Base.
 */
using UnityEngine;
using Global;
using Constants;

public class BloodGagoyleSkillAction0State : MonsterSkillAction5Base
{
	public BloodGagoyleSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
