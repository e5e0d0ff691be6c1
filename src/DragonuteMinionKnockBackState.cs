/*
 * Knock-back state for the minion, with all behaviour inherited from MonsterKnockBackState.
 */
using UnityEngine;

public class DragonuteMinionKnockBackState : MonsterKnockBackState
{
	public DragonuteMinionKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}
