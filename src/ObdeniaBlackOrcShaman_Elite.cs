/*
 * Replaces the base type flags with Elite and Monster. It adds the skill-0 state only when the
 * data table defines a skill-0 code, and gives it the skill info without a buff list. The
 * boss-direction state is always registered, after all the states the base creates.
 */
using UnityEngine;

/// <summary>
/// Networked elite variant. It adds the skill-0 state and a boss-direction state on top of
/// ObdeniaOrcShaman.
/// </summary>
public class ObdeniaBlackOrcShaman_Elite : ObdeniaOrcShaman
{
    public ObdeniaBlackOrcShaman_Elite()
        : base()
    {
        return;
    }

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        base.InitStateMachine();

        if (true == IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            var skillState = new ObdeniaMonsterSkillAction5Base(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }

        // This is registered unconditionally, whether or not skill 0 exists.
        var directionState = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, directionState);
    }
}
