/*
 * Gives the moon drake its own chase state type, with all behaviour inherited from
 * MonsterChaseState.
 */
using UnityEngine;

public class MoonDrakeChaseState : MonsterChaseState
{
    public MoonDrakeChaseState(MonsterRootBase owner)
        : base(owner)
    {
        
    }
}
