/*
 * Stone golem move-to-position state; all behavior comes from the monster base.
 */
using UnityEngine;

public class StonegolemMoveToPositionState : MonsterMoveToPositionState
{
    // Constructor
    public StonegolemMoveToPositionState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
