/*
 * WillOWisp knock-back state; all behaviour is inherited from MonsterKnockBackState.
 */
using UnityEngine;

public class WillOWispKnockBackState : MonsterKnockBackState
{
    public WillOWispKnockBackState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
