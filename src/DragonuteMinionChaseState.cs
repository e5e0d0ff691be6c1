/*
 * Chase state for the minion, with all behaviour inherited from MonsterChaseState.
 */
using UnityEngine;

public class DragonuteMinionChaseState : MonsterChaseState
{
	public DragonuteMinionChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}
