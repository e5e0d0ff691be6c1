/*
 * Magma jelly patrol state, behaving exactly as MonsterPatrolState does.
 */
using UnityEngine;
using Constants;

public class MagmaJellyPatrolState : MonsterPatrolState
{
	public MagmaJellyPatrolState(MonsterRootBase owner) : base(owner)
	{
		
	}
}
