/*
 * Return-to-spawn state for this monster, inheriting all behaviour unchanged.
 */
using UnityEngine;
using Constants;

public class PoisonMandrakeReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public PoisonMandrakeReturnToSpawnPosState(MonsterRootBase owner)
        : base(owner){}
}
