/*
 * Minion return-to-spawn state that takes all its behavior from MonsterReturnToSpawnPosState.
 */
using UnityEngine;

public class HobGoblinMinionReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public HobGoblinMinionReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
    {
    }
}
