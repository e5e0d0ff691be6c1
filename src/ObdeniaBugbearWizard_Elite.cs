/*
 * Elite variant of the network bugbear wizard. SetTypes marks it Monster and Elite instead of
 * Normal. InitStateMachine keeps every state from the base class and adds a skill-0 state when the
 * data table has a valid code for it, plus a boss direction state.
 */
using UnityEngine; // <--- NGUI 용 유니티 엔진 선언

public class ObdeniaBugbearWizard_Elite : ObdeniaBugbearWizard {
    public ObdeniaBugbearWizard_Elite()
            : base() {
    }        
    protected override void SetTypes() {
        _ExistType |= Constants.ActorExistType.Monster;
        _ExistType |= Constants.ActorExistType.Elite;
    }
    
    /// <summary>
    /// 상태 머신 초기화 구현
    /// </summary>
    public override void InitStateMachine() {
        // base.InitStateMachine already changes to ActorReadyOrder, so the states below are
        // registered after that first state change.
        base.InitStateMachine();

        /// 전용 행동 상태
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code" /* 스킬0 코드*/) == true) {
            ObdeniaBugbearWizardSkillAction0State obdeniaBugbearWizardSkill0NormalKillState = new ObdeniaBugbearWizardSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, obdeniaBugbearWizardSkill0NormalKillState);
            // The skill-0 state gets only the skill info, not a buff list as skills 1 to 4 do in
            // the base class.
            obdeniaBugbearWizardSkill0NormalKillState.SetActionValue(GetSkillInfo("monster_skill0_code" /* 스킬0 코드*/));
        }

        /// 네플 보스몹 방향설정 상태
        ObdeniaMonsterBossDirectionState obdeniaMonsterBossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        // Registered for every elite, unlike the skill-0 state.
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, obdeniaMonsterBossDirectionState);
    }
}
