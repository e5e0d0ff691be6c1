/*
 * Hides the gate mesh on entry; this is the state the gate starts in.
 */
using UnityEngine;

public class ZoneBlockGateHideState : ZoneBlockGateBaseState
{


    public ZoneBlockGateHideState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _zoneBlockGate._PartsController.SetVisible(false);
    }
}
