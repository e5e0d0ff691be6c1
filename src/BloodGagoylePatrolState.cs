/*
 * Reuses MonsterPatrolState unchanged, passing only the owning monster to it.
 */
using UnityEngine;

public class BloodGagoylePatrolState : MonsterPatrolState
{
    public BloodGagoylePatrolState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
