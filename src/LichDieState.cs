/*
 * Death state for the lich, unchanged from the shared monster behaviour.
 */
using UnityEngine;
using UnityEngine.Assertions;

using Constants;
using OBTARIX;


public class LichDieState : MonsterDieState
{
	public LichDieState(MonsterRootBase owner)
		:base(owner)
	{
	}
}
