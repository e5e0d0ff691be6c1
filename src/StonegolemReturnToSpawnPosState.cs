/*
 * Stone golem return-to-spawn state; all behavior comes from the monster base.
 */
using UnityEngine;

public class StonegolemReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    // Constructor
    public StonegolemReturnToSpawnPosState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
