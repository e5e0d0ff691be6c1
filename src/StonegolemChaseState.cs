/*
 * Stone golem chase state; all behavior comes from the monster base.
 */
using UnityEngine;

public class StonegolemChaseState : MonsterChaseState
{
    // Constructor
    public StonegolemChaseState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
