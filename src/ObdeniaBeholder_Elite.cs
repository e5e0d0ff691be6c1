using UnityEngine;
using ClientCommon;

/// <summary>
/// Elite Obdenia Beholder: the full base state set plus the skill 0 state and the boss direction
/// state.
/// </summary>
public class ObdeniaBeholder_Elite : ObdeniaBeholder
{
    public ObdeniaBeholder_Elite() { }

    protected override void SetTypes()
    {
        this._ExistType |= Constants.ActorExistType.Elite;
        this._ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        // Base registration runs first and already switches to ready-order; the states added below
        // are still available afterwards.
        base.InitStateMachine();

        // 엘리트, 지속기 스킬
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            BeholderSkillAction0State skillAction0State = new BeholderSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
            skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }

        // Boss direction state is added without a skill check, so every elite always has it.
        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
    }
}
