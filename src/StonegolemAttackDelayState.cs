/*
 * Stone golem attack-delay state; all behavior comes from the monster base.
 */
using UnityEngine;

public class StonegolemAttackDelayState : MonsterAttackDelayState
{
    // Constructor
    public StonegolemAttackDelayState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
