using UnityEngine;

/// <summary>
/// Skill-0 state for the elite Mandrake, with all behaviour taken from
/// ObdeniaMonsterSkillAction5Base.
/// </summary>
public class ObdeniaMandrakeSkillAction0State : ObdeniaMonsterSkillAction5Base
{
    public ObdeniaMandrakeSkillAction0State(MonsterRootBase owner)
        : base(owner)
    {

    }
}
