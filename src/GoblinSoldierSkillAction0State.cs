/*
 * Skill-slot-0 state type that only forwards its owner to MonsterSkillAction5Base.
 */
using UnityEngine;

public class GoblinSoldierSkillAction0State : MonsterSkillAction5Base
{
    public GoblinSoldierSkillAction0State(MonsterRootBase owner)
        : base(owner) {}
}
