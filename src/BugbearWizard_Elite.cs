using UnityEngine; // <--- NGUI 용 유니티 엔진 선언

public class BugbearWizard_Elite : BugbearWizard {
    public BugbearWizard_Elite()
            : base() {
    }
    
    /// <summary>
    /// Replaces the base flags so the monster is marked Elite instead of Normal.
    /// </summary>
    protected override void SetTypes() {
        _ExistType |= Constants.ActorExistType.Monster;
        _ExistType |= Constants.ActorExistType.Elite;
    }
    
    /// <summary>
    /// 상태 머신 초기화 구현
    /// </summary>
    public override void InitStateMachine() {        
        // The base states are registered first, and the elite-only skill 0 is added on top.
        base.InitStateMachine();

        /// 전용 행동 상태
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code" /* 스킬0 코드*/) == true) {
            BugbearWizardSkillAction0State bugbearWizardSkill0NormalKillState = new BugbearWizardSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, bugbearWizardSkill0NormalKillState);
            // Skill 0 is given only skill info, without the buff list the other skills receive.
            bugbearWizardSkill0NormalKillState.SetActionValue(GetSkillInfo("monster_skill0_code" /* 스킬0 코드*/));
        }
    }
}
