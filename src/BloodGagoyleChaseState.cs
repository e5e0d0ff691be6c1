/*
 * Reuses MonsterChaseState unchanged, passing only the owning monster to it.
 */
using UnityEngine;

public class BloodGagoyleChaseState : MonsterChaseState
{
    public BloodGagoyleChaseState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
