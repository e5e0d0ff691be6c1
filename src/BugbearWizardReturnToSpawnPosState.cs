/// <summary>
/// 버그베어 위자드 몬스터, 원래대로 돌아오는 상태 클래스
/// </summary>
public class BugbearWizardReturnToSpawnPosState : MonsterReturnToSpawnPosState {
    /// <summary>
    /// 생성자
    /// </summary>
    public BugbearWizardReturnToSpawnPosState(MonsterRootBase owner)
        : base(owner) {
    }
}
