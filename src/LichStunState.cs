/*
 * Stun state for the lich, which inherits all of its behaviour from the shared monster stun state.
 */
using UnityEngine;
using UnityEngine.Assertions;
using OBTARIX;
using Constants;

public class LichStunState : MonsterStunState
{
	public LichStunState(MonsterRootBase owner)
		:base(owner)
	{
	}

	//============================================================================
}
