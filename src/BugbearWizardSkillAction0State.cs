using UnityEngine;

/// <summary>
/// 버그베어 위자드 스킬0 상태
/// </summary>
public class BugbearWizardSkillAction0State : MonsterSkillAction5Base {
    /// <summary>
    /// 생성자
    /// </summary>
    public BugbearWizardSkillAction0State(MonsterRootBase owner)
        : base(owner) {
    }
}
