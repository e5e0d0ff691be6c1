/*
 * Gives the moon drake its own prepare-combat state, with all behaviour inherited from
 * MonsterPrepareCombatState.
 */
using UnityEngine;

public class MoonDrakePrepareCombatState : MonsterPrepareCombatState
{
    public MoonDrakePrepareCombatState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
