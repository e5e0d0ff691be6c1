using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터,  추격 상태
/// </summary>
public class DragonuteLordChaseState : MonsterChaseState
{
    #region INIT
    /// <summary>
    /// Adds nothing; the lord uses the base monster chase, unlike the lancer's chase class.
    /// </summary>
    public DragonuteLordChaseState(MonsterRootBase owner) : base(owner)
    { }
    #endregion
}
