/*
 * Gives the moon drake its own next-action state, with all behaviour inherited from
 * MonsterNextActionThinkState.
 */
using UnityEngine;

public class MoonDrakeNextActionThinkState : MonsterNextActionThinkState
{
    public MoonDrakeNextActionThinkState(MonsterRootBase owner)
        : base(owner)
    {
        
    }


}
