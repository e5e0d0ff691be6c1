/*
 * Reuses MonsterMoveToPositionState unchanged, passing only the owning monster to it.
 */
using UnityEngine;

public class BloodGagoyleMoveToPositionState : MonsterMoveToPositionState
{
    public BloodGagoyleMoveToPositionState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
