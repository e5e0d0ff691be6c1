/*
 * Swordsman damaged state; it only forwards its owner to MonsterDamagedState.
 */
using UnityEngine;
using Constants;

public class HobGoblin_SwordmanDamagedState : MonsterDamagedState
{
	public HobGoblin_SwordmanDamagedState(MonsterRootBase owner) : base(owner){}
}
