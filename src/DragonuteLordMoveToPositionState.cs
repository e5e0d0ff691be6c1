using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터,  지정 위치 이동
/// </summary>
public class DragonuteLordMoveToPositionState : MonsterMoveToPositionState
{
    #region INIT
    /// <summary>
    /// Adds nothing; movement to a position comes from the base state.
    /// </summary>
    public DragonuteLordMoveToPositionState(MonsterRootBase owner) : base(owner)
    { }
    #endregion
}
