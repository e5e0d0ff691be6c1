/*
 * Reuses the shared monster knock-back state for the seed shooter; the constructor only forwards
 * the owner.
 */
using UnityEngine;

public class SeedShooterKnockBackState : MonsterKnockBackState
{
	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterKnockBackState( MonsterRootBase owner )
	: base( owner )
	{
	}
}
