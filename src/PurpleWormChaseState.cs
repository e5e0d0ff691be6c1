/*
 * Purple worm chase state that keeps MonsterChaseState's behaviour unchanged.
 */
using UnityEngine;

public class PurpleWormChaseState : MonsterChaseState {
    public PurpleWormChaseState(MonsterRootBase owner)
        : base(owner) {
    }
}
