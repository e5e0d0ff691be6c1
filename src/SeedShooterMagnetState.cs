/*
 * Uses the shared monster magnet state for the seed shooter but clears _isMove in the constructor,
 * before the state is first entered.
 */
using UnityEngine;

public class SeedShooterMagnetState : MonsterMagnetState
{
	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterMagnetState( MonsterRootBase owner )
	: base( owner )
	{
		_isMove	= false;
	}
}
