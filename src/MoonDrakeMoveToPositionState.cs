/*
 * Gives the moon drake its own move-to-position state, with all behaviour inherited from
 * MonsterMoveToPositionState.
 */
using UnityEngine;

public class MoonDrakeMoveToPositionState : MonsterMoveToPositionState
{
    public MoonDrakeMoveToPositionState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
