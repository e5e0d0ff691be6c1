/*
 * Swordsman return-to-spawn state, registered under ActorReturnPosition; behavior comes from its
 * base.
 */
using UnityEngine;
using Constants;

public class HobGoblin_SwordmanReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public HobGoblin_SwordmanReturnToSpawnPosState(MonsterRootBase owner) : base(owner){}
}
