using UnityEngine;

/// <summary>
/// 피격대상, 몬스터 사망 상태
/// </summary>
public class DragonuteLordDieState : MonsterDieState
{
    #region INIT
    /// <summary>
    /// Adds nothing; death handling comes from the base state.
    /// </summary>
    public DragonuteLordDieState(MonsterRootBase owner) : base(owner)
    { }
    #endregion
}
