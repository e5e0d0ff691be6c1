/*
 * Shaman run-away state inheriting the shared monster run-away behavior unchanged.
 */
using UnityEngine;
using Constants;

public class BlackOrcShamanRunAwayState : MonsterRunAwayState
{
	public BlackOrcShamanRunAwayState(MonsterRootBase owner) : base(owner)
	{
	}
}
