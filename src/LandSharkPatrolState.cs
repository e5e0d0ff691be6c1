/*
 * Land shark patrol state, inheriting all behaviour from MonsterPatrolState.
 */
using UnityEngine;

public class LandSharkPatrolState : MonsterPatrolState
{
	public LandSharkPatrolState(MonsterRootBase owner) : base(owner) { }
}
