/*
 * A skill-0 state that takes all its behaviour from MonsterSkillAction5Base unchanged.
 */
using UnityEngine;

public class BlackOrcShamanSkillAction0State : MonsterSkillAction5Base
{
    public BlackOrcShamanSkillAction0State(MonsterRootBase owner) :
        base(owner)
    {
    }
}
