using UnityEngine;

/// <summary>
/// 피격대상 몬스터 상태, 넉백
/// </summary>
public class DragonuteLordKnockBackState : MonsterKnockBackState
{
    #region INIT
    /// <summary>
    /// Adds nothing; knockback comes from the base state.
    /// </summary>
    public DragonuteLordKnockBackState(MonsterRootBase owner) : base(owner)
    { }
    #endregion
}
