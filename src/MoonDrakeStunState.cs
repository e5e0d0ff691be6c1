/*
 * Moon drake stun state that forwards its owner to MonsterStunState, adding nothing.
 */
using UnityEngine;

public class MoonDrakeStunState : MonsterStunState
{
    //--------------------------------------------------------------------------
    public MoonDrakeStunState(MonsterRootBase owner) : base(owner) { }

}
