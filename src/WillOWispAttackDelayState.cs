/*
 * WillOWisp attack-delay state; all behaviour is inherited from MonsterAttackDelayState.
 */
using UnityEngine;

public class WillOWispAttackDelayState : MonsterAttackDelayState
{
    public WillOWispAttackDelayState(MonsterRootBase owner)
        : base(owner)
    {
        
    }	
}
