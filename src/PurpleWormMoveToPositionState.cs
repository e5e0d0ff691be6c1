/*
 * Purple worm move-to-position state, unchanged from MonsterMoveToPositionState.
 */
using UnityEngine;

public class PurpleWormMoveToPositionState : MonsterMoveToPositionState {
    public PurpleWormMoveToPositionState(MonsterRootBase owner)
        : base(owner) {
    }
}
