/*
 * Gives BloodGagoyle a return-to-spawn state that adds nothing to its base.
 */
using UnityEngine;
using Global;
using Constants;

public class BloodGagoyleReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public BloodGagoyleReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}
}
