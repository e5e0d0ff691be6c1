/*
 * Damaged state for the lich. It plays the "dmg_001" clip and, after the shared entry steps, ends
 * any animation-driven movement in progress.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class LichDamagedState : MonsterDamagedState
{
    public LichDamagedState(MonsterRootBase owner)
    : base(owner)
    {
  
    }

    #region MonsterDamagedState override methods

    public override string GetAniClipName()
    {
        return "dmg_001";
    }

    public override void Enter()
    {
        base.Enter();
        _owner._AnimationMoving.AnimationMovingEnd();
    }

    #endregion
}
