using UnityEngine;

/// <summary>
/// Networked skill 0 state; all behaviour comes from ObdeniaMonsterSkillAction5Base.
/// </summary>
public class ObdeniaMoonDrakeSkillAction0State : ObdeniaMonsterSkillAction5Base
{
    public ObdeniaMoonDrakeSkillAction0State(MonsterRootBase owner) : base(owner) { }
}
