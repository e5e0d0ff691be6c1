/*
 * Land shark death state, inheriting all behaviour from MonsterDieState.
 */
using UnityEngine;

public class LandSharkDieState : MonsterDieState
{
	public LandSharkDieState(MonsterRootBase owner) : base(owner) { }
}
