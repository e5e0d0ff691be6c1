/*
 * Reuses the shared monster damaged state for the seed shooter; the constructor only passes the
 * owner on.
 */
using UnityEngine;

public class SeedShooterDamagedState : MonsterDamagedState
{
	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterDamagedState( MonsterRootBase owner )
	: base( owner )
	{
	}

}
