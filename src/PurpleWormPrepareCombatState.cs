/*
 * Purple worm prepare-combat state, unchanged from MonsterPrepareCombatState.
 */
using UnityEngine;

public class PurpleWormPrepareCombatState : MonsterPrepareCombatState {
    public PurpleWormPrepareCombatState(MonsterRootBase owner)
        : base(owner) {

    }
}
