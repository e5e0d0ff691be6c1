/*
 * Land shark return-to-spawn state, inheriting all behaviour from its base.
 */
using UnityEngine;

public class LandSharkReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public LandSharkReturnToSpawnPosState(MonsterRootBase owner) : base(owner) { }
}
