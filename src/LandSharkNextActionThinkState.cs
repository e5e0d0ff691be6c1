/*
 * Land shark next-action state, inheriting all behaviour from its base.
 */
using UnityEngine;

public class LandSharkNextActionThinkState : MonsterNextActionThinkState
{
	public LandSharkNextActionThinkState(MonsterRootBase owner) : base(owner) { }
}
