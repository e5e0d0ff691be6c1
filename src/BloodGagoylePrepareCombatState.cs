/*
 * Reuses MonsterPrepareCombatState unchanged, passing only the owning monster to it.
 */
using UnityEngine;

public class BloodGagoylePrepareCombatState : MonsterPrepareCombatState
{
    public BloodGagoylePrepareCombatState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
