/*
 * Elite berserk goblin that flags itself Elite instead of Normal and adds an optional slot-0 skill
 * state and a boss-direction state to the inherited state machine.
 */
using UnityEngine;

public class ObdeniaGoblinBerserk_Elite : ObdeniaGoblinBerserk
{
    public ObdeniaGoblinBerserk_Elite() : base() 
    { 
    }

    protected override void SetTypes()
    {
        // The base SetTypes is not called, so Normal is never set here; the Elite bit feeds the
        // Boss|Elite test in the inherited effect lookup.
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        // The base call has already entered ActorReadyOrder, so the states below are added after
        // that first state change.
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            ObdeniaGoblinBerserkSkillAction0State state_SkillAction0 = new ObdeniaGoblinBerserkSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state_SkillAction0);
            state_SkillAction0.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }

        ObdeniaMonsterBossDirectionState state_BossDetected = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, state_BossDetected);
    }
}
