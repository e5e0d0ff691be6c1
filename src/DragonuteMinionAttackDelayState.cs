/*
 * Attack-delay state for the minion, with all behaviour inherited from MonsterAttackDelayState.
 */
using UnityEngine;

public class DragonuteMinionAttackDelayState : MonsterAttackDelayState
{
	public DragonuteMinionAttackDelayState(MonsterRootBase owner) : base(owner)
	{
	}
}
