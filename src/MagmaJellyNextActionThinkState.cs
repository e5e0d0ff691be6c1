/*
 * Magma jelly next-action state that adds nothing to MonsterNextActionThinkState.
 */
using UnityEngine;
using Constants;

public class MagmaJellyNextActionThinkState : MonsterNextActionThinkState
{
	public MagmaJellyNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}
}
