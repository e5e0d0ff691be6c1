/*
 * Land shark knockback state, inheriting all behaviour from MonsterKnockBackState.
 */
using UnityEngine;

public class LandSharkKnockBackState : MonsterKnockBackState
{
	public LandSharkKnockBackState(MonsterRootBase owner) : base(owner) { }
}
