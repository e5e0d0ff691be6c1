/*
 * Prepare-combat state; MonsterPrepareCombatState supplies all of its behaviour.
 */
using UnityEngine;

public class GoblinSoldierPrepareCombatState : MonsterPrepareCombatState
{
    public GoblinSoldierPrepareCombatState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
