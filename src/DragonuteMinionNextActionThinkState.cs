/*
 * Next-action state for the minion, with all behaviour inherited from MonsterNextActionThinkState.
 */
using UnityEngine;

public class DragonuteMinionNextActionThinkState : MonsterNextActionThinkState
{
	public DragonuteMinionNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}
}
