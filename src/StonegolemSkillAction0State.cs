/*
 * Stone golem skill slot 0 state; all behavior comes from MonsterSkillAction5Base.
 */
using Constants;
using UnityEngine;
using OBTARIX;

public class StonegolemSkillAction0State : MonsterSkillAction5Base
{
    // Constructor
    public StonegolemSkillAction0State(MonsterRootBase owner)
        : base(owner)
    {
    }
}
