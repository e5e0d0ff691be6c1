/*
 * Stone golem prepare-combat state; all behavior comes from the monster base.
 */
using UnityEngine;

public class StonegolemPrepareCombatState : MonsterPrepareCombatState
{
    // Constructor
    public StonegolemPrepareCombatState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
