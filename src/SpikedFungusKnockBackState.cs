/*
 * Adds no behaviour; everything comes from MonsterKnockBackState.
 */
using UnityEngine;

public class SpikedFungusKnockBackState : MonsterKnockBackState
{
	public SpikedFungusKnockBackState( MonsterRootBase owner ) : base(owner)
	{
	}
}
