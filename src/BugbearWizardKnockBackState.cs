/// <summary>
/// 버그베어 위자드 몬스터, 넉백 상태 클래스
/// </summary>
public class BugbearWizardKnockBackState : MonsterKnockBackState {
    /// <summary>
    /// 생성자
    /// </summary>
    public BugbearWizardKnockBackState(MonsterRootBase owner)
        : base(owner) {
    }
}
