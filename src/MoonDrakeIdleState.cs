/*
 * Gives the moon drake its own idle state type, with all behaviour inherited from DrakeIdleState.
 */
using UnityEngine;

public class MoonDrakeIdleState : DrakeIdleState
{
    public MoonDrakeIdleState(MonsterRootBase owner)
        : base(owner)
    {
    }

}
