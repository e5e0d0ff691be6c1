/*
 * WillOWisp next-action state that only passes its owner to MonsterNextActionThinkState.
 */
using UnityEngine;

public class WillOWispNextActionThinkState : MonsterNextActionThinkState
{
	public WillOWispNextActionThinkState(MonsterRootBase owner) : base(owner)
	{

	}
}
