/*
 * Land shark stun state, inheriting all behaviour from MonsterStunState.
 */
using UnityEngine;

public class LandSharkStunState : MonsterStunState
{
	public LandSharkStunState(MonsterRootBase owner) : base(owner) { }
}
