using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터,  다음 행동 생각
/// </summary>
public class DragonuteLordNextActionThinkState : MonsterNextActionThinkState
{
    #region INIT
    /// <summary>
    /// Adds nothing; next-action choice comes from the base state.
    /// </summary>
    public DragonuteLordNextActionThinkState(MonsterRootBase owner) : base(owner)
    { }
    #endregion
}
