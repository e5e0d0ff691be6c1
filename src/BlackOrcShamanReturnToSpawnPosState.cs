/*
 * A return-to-spawn state that keeps the base behaviour and just binds the owner.
 */
using UnityEngine;

public class BlackOrcShamanReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public BlackOrcShamanReturnToSpawnPosState(MonsterRootBase owner) :
        base(owner)
    {
    }
}
