/*
 * On entry, asks the object manager to destroy the gate by its unique code and plays the destroy
 * sound listed in ZoneBlockGateSound.
 */
using UnityEngine;

public class ZoneBlockGateDestroyState : ZoneBlockGateBaseState
{


    public ZoneBlockGateDestroyState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_owner._UniqueCode);
        PlayObjectSound(454202);
    }
}
