/*
 * Makes the stone golem an elite: it is flagged both Elite and Monster and gets an opening start
 * state. It gains the slot 0 skill state only when IsVaildSkillCode accepts that skill code.
 */
using Constants;
using UnityEngine;

public class Stonegolem_Elite : Stonegolem
{
    public Stonegolem_Elite()
    {
    }

    protected override void SetTypes()
    {
        _ExistType |= ActorExistType.Elite;
        _ExistType |= ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        StonegolemEliteStartState startState = new StonegolemEliteStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);

        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code") == true)
        {
            StonegolemSkillAction0State skillAction5State = new StonegolemSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction5State);
            skillAction5State.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
    }

    public override void Direction()
    {
    }

    /// <summary>
    /// PreDirection sets _DirectionTrigger, which lets the start state leave Ready even before
    /// combat is allowed. Direction itself does nothing.
    /// </summary>
    public override void PreDirection()
    {
        _DirectionTrigger = true;
    }
}
