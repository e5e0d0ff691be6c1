/*
 * Gives BloodGagoyle an attack-delay state that adds nothing to MonsterAttackDelayState.
 */
using UnityEngine;
using Global;
using Constants;

public class BloodGagoyleAttackDelayState : MonsterAttackDelayState
{
	public BloodGagoyleAttackDelayState(MonsterRootBase owner) : base(owner)
	{
	}
}
