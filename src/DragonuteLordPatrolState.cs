using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터, 경계상태
/// </summary>
public class DragonuteLordPatrolState : MonsterPatrolState
{
    #region INIT
    /// <summary>
    /// Adds nothing; patrol behaviour comes from the base patrol state.
    /// </summary>
    public DragonuteLordPatrolState(MonsterRootBase owner) : base(owner)
    { }
    #endregion
}
