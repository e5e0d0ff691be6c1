/*
 * Adds nothing to MonsterIdleState; SeedShooter registers it under ActorIdle.
 */
using UnityEngine;
using Constants;

public class SeedShooterIdleState : MonsterIdleState
{
	public SeedShooterIdleState( MonsterRootBase owner )
		: base( owner )
	{
	}
}
