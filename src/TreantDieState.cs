/*
 * Death state for the treant, inherited unchanged from MonsterDieState.
 */
using UnityEngine;

public class TreantDieState : MonsterDieState
{
	public TreantDieState(MonsterRootBase owner) : base(owner) {}
}
