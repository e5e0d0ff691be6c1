/*
 * Drake skill-0 state; all behaviour comes from MonsterSkillAction5Base.
 */
using UnityEngine;

public class DrakeSkillAction0State : MonsterSkillAction5Base
{
    public DrakeSkillAction0State(MonsterRootBase owner) : base(owner)
    {
        
    }
}
