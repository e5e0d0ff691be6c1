/*
 * Reuses the shared monster die state for the seed shooter; the constructor only forwards the
 * owner.
 */
using UnityEngine;

public class SeedShooterDieState : MonsterDieState
{
	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterDieState(MonsterRootBase owner)
	: base(owner)
	{
	}

}
