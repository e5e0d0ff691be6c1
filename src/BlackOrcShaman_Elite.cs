/*
 * An elite OrcShaman tagged Elite and Monster. After the base states are built, it adds a skill-0
 * state when the data table defines a skill-0 code, and passes it the skill info without a buff
 * list.
 */
using UnityEngine;

public class BlackOrcShaman_Elite : OrcShaman
{
    public BlackOrcShaman_Elite()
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
            var skillState = new BlackOrcShamanSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
    }
}
