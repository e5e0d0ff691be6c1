/*
 * Move-to-position state with no behaviour beyond MonsterMoveToPositionState's.
 */
using UnityEngine;

public class GagoyleMoveToPositionState : MonsterMoveToPositionState
{
    public GagoyleMoveToPositionState(MonsterRootBase owner) : base(owner)
    {
    }
}
