/*
 * WillOWisp patrol state that only passes its owner to MonsterPatrolState.
 */
using UnityEngine;

public class WillOWispPatrolState : MonsterPatrolState
{
	public WillOWispPatrolState(MonsterRootBase owner) : base(owner)
	{

	}
}
