/*
 * Reuses MonsterNextActionThinkState unchanged, passing only the owning monster to it.
 */
using UnityEngine;

public class BloodGagoyleNextActionThinkState : MonsterNextActionThinkState
{
    public BloodGagoyleNextActionThinkState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
