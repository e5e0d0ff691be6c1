/*
 * Stun state for the minion, with all behaviour inherited from MonsterStunState.
 */
using UnityEngine;

public class DragonuteMinionStunState : MonsterStunState
{
	public DragonuteMinionStunState(MonsterRootBase owner) : base(owner)
	{
	}
}
