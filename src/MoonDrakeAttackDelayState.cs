/*
 * Moon drake attack-delay state that forwards its owner to MonsterAttackDelayState and adds
 * nothing.
 */
using UnityEngine;

public class MoonDrakeAttackDelayState : MonsterAttackDelayState
{
    //--------------------------------------------------------------------------
    public MoonDrakeAttackDelayState(MonsterRootBase owner) : base(owner) { }

}
