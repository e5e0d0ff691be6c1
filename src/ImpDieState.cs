/*
 * Imp die state; all behaviour comes unchanged from MonsterDieState.
 */
using UnityEngine;

public class ImpDieState : MonsterDieState
{
	public ImpDieState(MonsterRootBase owner) : base(owner)
	{
	}
}
