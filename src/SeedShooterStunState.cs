/*
 * Reuses the shared monster stun state for the seed shooter; the constructor only forwards the
 * owner.
 */
using UnityEngine;

public class SeedShooterStunState : MonsterStunState
{
	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterStunState( MonsterRootBase owner )
	: base( owner )
	{
	}
	
}
