/*
 * Adds no behaviour; everything comes from MonsterAttackDelayState.
 */
using UnityEngine;

public class SpikedFungusAttackDelayState : MonsterAttackDelayState
{
	public SpikedFungusAttackDelayState( MonsterRootBase owner ) : base(owner)
	{
	}
}
