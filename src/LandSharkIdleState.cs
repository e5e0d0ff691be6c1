/*
 * Land shark idle state, inheriting all behaviour from MonsterIdleState.
 */
using UnityEngine;

public class LandSharkIdleState : MonsterIdleState
{
	public LandSharkIdleState(MonsterRootBase owner) : base(owner) { }
}
