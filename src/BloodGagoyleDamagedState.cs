/*
 * Gives BloodGagoyle a damaged state that adds nothing to MonsterDamagedState.
 */
using UnityEngine;
using Global;
using Constants;

public class BloodGagoyleDamagedState : MonsterDamagedState
{
	public BloodGagoyleDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
}
