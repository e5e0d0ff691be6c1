/*
 * Moon drake return-to-spawn state; it forwards the owner to MonsterReturnToSpawnPosState and adds
 * no behaviour of its own.
 */
using UnityEngine;

public class MoonDrakeReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    //--------------------------------------------------------------------------
    public MoonDrakeReturnToSpawnPosState(MonsterRootBase owner) : base(owner) { }

}
