/*
 * Elite variant of BugbearSoldier that flags itself Elite instead of Normal and adds a skill 0
 * state when its data allows it.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class BugbearSoldier_Elite : BugbearSoldier
{

    public BugbearSoldier_Elite() : base()
    {
    }

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        base.InitStateMachine();
        // Skill 0 is added after the base has already entered idle, and it receives skill info
        // only, without buffs.
        if (IsVaildSkillCode(_ObjectCode , "monster_skill0_code"))
        {
            BugbearSoldierSkillAction0State skillState = new BugbearSoldierSkillAction0State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction0, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
    }

}
