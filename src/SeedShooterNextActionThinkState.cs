/*
 * A thin subclass of MonsterNextActionThinkState whose Enter only calls the base; it is registered
 * under ActorNextActionThink.
 */
using UnityEngine;
using Constants;

public class SeedShooterNextActionThinkState : MonsterNextActionThinkState
{
	public SeedShooterNextActionThinkState( MonsterRootBase owner )
		: base( owner )
	{
	}
	
	public override void Enter()
	{
		base.Enter();
	}
}
