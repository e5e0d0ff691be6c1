/*
 * Elite variant of ObdeniaFiregolem that flags itself Elite and Monster. It registers a start
 * state before the base states are set up and adds skill-0 and boss direction states after them.
 */
using OBTARIX;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ObdeniaFiregolem_Elite : ObdeniaFiregolem
{
    public ObdeniaFiregolem_Elite()
    {
    }

    protected override void SetTypes()
    {
        this._ExistType |= Constants.ActorExistType.Elite;
        this._ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        FireGolemEliteStartState startState = new FireGolemEliteStartState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
        base.InitStateMachine();
        // The skill-0 state is added only for a valid data-table code and receives only the skill
        // info, with no buff list.
        if (IsVaildSkillCode(this._ObjectCode, "monster_skill0_code"))
        {
            FiregolemSkillAction0State skillAction0State = new FiregolemSkillAction0State(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
            skillAction0State.SetActionValue(new object[] { base.GetSkillInfo("monster_skill0_code") });
        }
        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
    }

    public override void Direction()
    {
    }

    /// <summary>
    /// Only raises _DirectionTrigger; Direction itself does nothing for this class.
    /// </summary>
    public override void PreDirection()
    {
        this._DirectionTrigger = true;
    }
}
