/*
 * Adds no behaviour; everything comes from MonsterDieState.
 */
using UnityEngine;

public class SpikedFungusDieState : MonsterDieState
{
	public SpikedFungusDieState( MonsterRootBase owner ) : base(owner)
	{

	}
}
