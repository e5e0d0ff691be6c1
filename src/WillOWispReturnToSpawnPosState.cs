/*
 * WillOWisp return-to-spawn state; all behaviour is inherited from MonsterReturnToSpawnPosState.
 */
using UnityEngine;

public class WillOWispReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public WillOWispReturnToSpawnPosState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
