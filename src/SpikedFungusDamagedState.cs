/*
 * Adds no behaviour; everything comes from MonsterDamagedState.
 */
using UnityEngine;

public class SpikedFungusDamagedState : MonsterDamagedState
{
	public SpikedFungusDamagedState( MonsterRootBase owner ) : base(owner)
	{
	}
}
