/*
 * Adds no behaviour; everything comes from MonsterStunState.
 */
using UnityEngine;

public class SpikedFungusStunState : MonsterStunState
{
	public SpikedFungusStunState( MonsterRootBase owner ) : base(owner)
	{
	}
}
