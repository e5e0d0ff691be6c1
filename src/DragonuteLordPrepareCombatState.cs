using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터, 전투준비
/// </summary>
public class DragonuteLordPrepareCombatState : MonsterPrepareCombatState
{
    #region INIT
    /// <summary>
    /// Adds nothing; combat preparation comes from the base state.
    /// </summary>
    public DragonuteLordPrepareCombatState(MonsterRootBase owner) : base(owner)
    { }
    #endregion
}
