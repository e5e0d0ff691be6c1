/*
 * Return-to-spawn state that adds nothing to MonsterReturnToSpawnPosState.
 */
using UnityEngine;

public class GoblinSoldierReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public GoblinSoldierReturnToSpawnPosState(MonsterRootBase owner)
        : base(owner) { }
}
