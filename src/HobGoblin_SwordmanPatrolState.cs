/*
 * Swordsman patrol state; it only forwards its owner to MonsterPatrolState.
 */
using UnityEngine;
using Constants;

public class HobGoblin_SwordmanPatrolState : MonsterPatrolState
{
	public HobGoblin_SwordmanPatrolState(MonsterRootBase owner) : base(owner){}
}
