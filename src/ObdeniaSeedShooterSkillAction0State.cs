using UnityEngine;


/// <summary>
/// Networked skill 0 for the seed shooter; behaviour comes from ObdeniaMonsterSkillAction5Base.
/// </summary>
public class ObdeniaSeedShooterSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaSeedShooterSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
