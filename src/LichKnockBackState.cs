/*
 * Knock-back state for the lich, unchanged from the shared monster behaviour.
 */
using UnityEngine;
using UnityEngine.Assertions;

using Constants;

public class LichKnockBackState : MonsterKnockBackState
{
	public LichKnockBackState(MonsterRootBase owner)
		:base(owner)
	{
	}
}
