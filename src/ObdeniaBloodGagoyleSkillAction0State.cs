using UnityEngine;
using Global;
using Constants;

/// <summary>
/// Networked skill slot 0 reuses ObdeniaMonsterSkillAction5Base unchanged.
/// </summary>
public class ObdeniaBloodGagoyleSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaBloodGagoyleSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
