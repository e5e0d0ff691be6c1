/*
 * Elite goblin berserker: it replaces the type marks and adds a data-driven skill-0 state after
 * the base states are built.
 */
using UnityEngine;


public class GoblinBerserk_Elite : GoblinBerserk
{
    public GoblinBerserk_Elite()
    {
    }

    protected override void SetTypes()
    {
        // Elite and Monster are set here, while the Normal mark is left unset.
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            GoblinBerserkSkillAction0State skillAction0 = new GoblinBerserkSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0);
            skillAction0.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
    }
}
