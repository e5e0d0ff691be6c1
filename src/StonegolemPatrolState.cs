/*
 * Stone golem patrol state; all behavior comes from the monster base.
 */
using UnityEngine;

public class StonegolemPatrolState : MonsterPatrolState
{
    // Constructor
    public StonegolemPatrolState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
