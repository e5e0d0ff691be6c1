/*
 * Imp return-to-spawn state; inherits MonsterReturnToSpawnPosState behaviour unchanged.
 */
using UnityEngine;

public class ImpReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public ImpReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}
}
