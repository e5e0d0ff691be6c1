/*
 * Gives the seed shooter the shared monster attack-delay behaviour, with trace movement switched
 * off. Enter and Leave do nothing beyond calling the base state.
 */
using UnityEngine;

public class SeedShooterAttackDelayState : MonsterAttackDelayState
{
	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterAttackDelayState( MonsterRootBase owner )
	: base( owner )
	{
		// This is set in the constructor, so the flag is already false the first time the base
		// state reads it.
		_isTraceMove = false;
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override void Enter()
	{
		base.Enter();
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override void Leave()
	{
		base.Leave();
	}
}
