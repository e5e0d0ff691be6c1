/*
 * Behaves exactly as MonsterPrepareCombatState; it is registered under ActorPrepareCombat.
 */
using UnityEngine;
using Constants;

public class SeedShooterPrepareCombatState : MonsterPrepareCombatState
{
	public SeedShooterPrepareCombatState( MonsterRootBase owner )
		: base( owner )
	{
	}
}
