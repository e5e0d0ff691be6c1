using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터, 강제 원위치
/// </summary>
public class DragonuteLordReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    #region INIT
    /// <summary>
    /// Adds nothing; return to spawn comes from the base state.
    /// </summary>
    public DragonuteLordReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
    { }
    #endregion
}
