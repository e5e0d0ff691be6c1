/// <summary>
/// 버그베어 위자드 공격후 딜레이 상태
/// </summary>
public class BugbearWizardAttackDelayState : MonsterAttackDelayState {
    /// <summary>
    /// 생성자
    /// </summary>
    public BugbearWizardAttackDelayState(MonsterRootBase owner)
        : base(owner) {
        // Switches this delay state to the animation-driven state type.
        _stateType = StateType.Animation;
    }
}
