/*
 * Skill-slot-0 state that ObdeniaGoblinBerserk_Elite registers; all its behaviour comes from
 * ObdeniaMonsterSkillAction5Base.
 */
using UnityEngine;

public class ObdeniaGoblinBerserkSkillAction0State : ObdeniaMonsterSkillAction5Base
{
    public ObdeniaGoblinBerserkSkillAction0State(MonsterRootBase owner)
        : base(owner) { }
}
