/*
 * Swordsman die state; it only forwards its owner to MonsterDieState.
 */
using UnityEngine;
using Constants;

public class HobGoblin_SwordmanDieState : MonsterDieState
{
	public HobGoblin_SwordmanDieState(MonsterRootBase owner) : base(owner){}
}
