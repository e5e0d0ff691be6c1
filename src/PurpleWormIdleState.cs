/*
 * Purple worm idle state that keeps MonsterIdleState's behaviour unchanged.
 */
using UnityEngine;

public class PurpleWormIdleState : MonsterIdleState {
    public PurpleWormIdleState(MonsterRootBase owner)
        : base(owner) {
    }
}
