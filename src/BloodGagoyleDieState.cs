/*
 * Gives BloodGagoyle a die state that adds nothing to MonsterDieState.
 */
using UnityEngine;
using Global;
using Constants;

public class BloodGagoyleDieState : MonsterDieState
{
	public BloodGagoyleDieState(MonsterRootBase owner) : base(owner)
	{
	}
}
