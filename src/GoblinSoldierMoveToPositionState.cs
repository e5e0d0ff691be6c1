/*
 * Move-to-position state that only forwards its owner to MonsterMoveToPositionState.
 */
using UnityEngine;

public class GoblinSoldierMoveToPositionState : MonsterMoveToPositionState
{
    public GoblinSoldierMoveToPositionState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
