/*
 * Purple worm patrol state that keeps MonsterPatrolState's behaviour unchanged.
 */
using UnityEngine;

public class PurpleWormPatrolState : MonsterPatrolState {
    public PurpleWormPatrolState(MonsterRootBase owner)
        : base(owner) {

    }
}
