/*
 * Purple worm next-action state, unchanged from MonsterNextActionThinkState.
 */
using UnityEngine;

public class PurpleWormNextActionThinkState : MonsterNextActionThinkState {
    public PurpleWormNextActionThinkState(MonsterRootBase owner)
        : base(owner) {
    }
}
