/*
 * Gives BloodGagoyle a knock-back state that adds nothing to MonsterKnockBackState.
 */
using UnityEngine;
using Global;
using Constants;

public class BloodGagoyleKnockBackState : MonsterKnockBackState
{
	public BloodGagoyleKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}
