/*
 * Moon drake skill 0 state, reusing MonsterSkillAction5Base unchanged through its constructor.
 */
using UnityEngine;

public class MoonDrakeSkillAction0State : MonsterSkillAction5Base
{
    public MoonDrakeSkillAction0State(MonsterRootBase owner) : base(owner) { }

}
