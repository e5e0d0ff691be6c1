/// <summary>
/// 버그베어 위자드 공격받는 상태 클래스
/// </summary>
public class BugbearWizardDamagedState : MonsterDamagedState {
    /// <summary>
    /// 생성자
    /// </summary>
    public BugbearWizardDamagedState(MonsterRootBase owner)
        : base(owner) {
    }
}
