/*
 * Gives the moon drake its own skill-2 state, with all behaviour inherited from
 * DrakeSkillAction2State.
 */
using UnityEngine;

public class MoonDrakeSkillAction2State : DrakeSkillAction2State
{
    public MoonDrakeSkillAction2State(MonsterRootBase owner)
        : base(owner)
    {
    }
}
