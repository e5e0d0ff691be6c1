using UnityEngine; // <--- NGUI 용 유니티 엔진 선언
using Extensions;

/// <summary>
/// 버그베어 위자드 네트워크 몬스터 스킬0 상태
/// </summary>
public class ObdeniaBugbearWizardSkillAction0State : ObdeniaMonsterSkillAction5Base {
    /// <summary>
    /// 생성자
    /// </summary>
    public ObdeniaBugbearWizardSkillAction0State(MonsterRootBase owner)
        : base(owner) {
    }
}
