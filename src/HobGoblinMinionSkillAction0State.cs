/*
 * Minion skill-0 state that takes all its behavior from MonsterSkillAction5Base.
 */
using UnityEngine;

public class HobGoblinMinionSkillAction0State : MonsterSkillAction5Base
{
    public HobGoblinMinionSkillAction0State(MonsterRootBase owner) : base(owner)
    {
    }
}
