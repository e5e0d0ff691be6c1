/*
 * Gives ObdeniaBloodGagoyle a chase state that adds nothing to its base.
 */
using UnityEngine;
using Global;
using Constants;

public class ObdeniaBloodGagoyleChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaBloodGagoyleChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}
