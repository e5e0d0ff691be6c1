/*
 * Swordsman knockback state; it only forwards its owner to MonsterKnockBackState.
 */
using UnityEngine;
using Constants;

public class HobGoblin_SwordmanKnockBackState : MonsterKnockBackState
{
	public HobGoblin_SwordmanKnockBackState(MonsterRootBase owner) : base(owner){}
}
