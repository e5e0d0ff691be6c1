/*
 * Obdenia Harpy SkillAction0 state adding nothing to ObdeniaMonsterSkillAction5Base; all behavior
 * comes from that base.
 */
using UnityEngine;

/// <summary>
/// ObdeniaHarpySkillAction0State의 SkillAction0 상태
/// </summary>
public class ObdeniaHarpySkillAction0State : ObdeniaMonsterSkillAction5Base
{
    public ObdeniaHarpySkillAction0State(MonsterRootBase owner)
        : base(owner)
    {

    }
}
