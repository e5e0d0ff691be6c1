/*
 * Swordsman attack-delay state; everything is inherited unchanged from MonsterAttackDelayState.
 */
using UnityEngine;
using Constants;

public class HobGoblin_SwordmanAttackDelayState : MonsterAttackDelayState
{
	public HobGoblin_SwordmanAttackDelayState(MonsterRootBase owner) : base(owner){}
}
