/// <summary>
/// 버그베어 위자드 죽음상태 클래스.
/// </summary>
public class BugbearWizardDieState : MonsterDieState {
    /// <summary>
    /// 생성자
    /// </summary>
    public BugbearWizardDieState(MonsterRootBase owner)
        : base(owner) {
    }
}
