/*
 * Adds no behaviour; everything comes from MonsterReturnToSpawnPosState.
 */
using UnityEngine;

public class SpikedFungusReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public SpikedFungusReturnToSpawnPosState( MonsterRootBase owner ) : base(owner)
	{

	}
}
