/*
 * Land shark chase state, inheriting all behaviour from MonsterChaseState.
 */
using UnityEngine;

public class LandSharkChaseState : MonsterChaseState
{
	public LandSharkChaseState(MonsterRootBase owner) : base(owner) { }
}
