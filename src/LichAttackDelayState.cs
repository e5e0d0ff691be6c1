/*
 * Attack-delay state for the lich. It keeps the shared monster behaviour but turns off trace
 * movement while waiting.
 */
using UnityEngine;
using UnityEngine.Assertions;
using OBTARIX;
using Constants;

public class LichAttackDelayState : MonsterAttackDelayState
{
	public LichAttackDelayState(MonsterRootBase owner)
		:base(owner)
	{
        _isTraceMove = false;
	}

	//============================================================================
}
