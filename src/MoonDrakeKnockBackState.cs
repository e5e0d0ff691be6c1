/*
 * Moon drake knock-back state; it forwards the owner to MonsterKnockBackState and overrides
 * nothing.
 */
using UnityEngine;

public class MoonDrakeKnockBackState : MonsterKnockBackState
{
    //--------------------------------------------------------------------------
    public MoonDrakeKnockBackState(MonsterRootBase owner) : base(owner) { }

}
