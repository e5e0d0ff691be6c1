/*
 * Stone golem knockback state; all behavior comes from the monster base.
 */
using UnityEngine;

public class StonegolemKnockBackState : MonsterKnockBackState
{
    // Constructor
    public StonegolemKnockBackState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
