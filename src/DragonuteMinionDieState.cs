/*
 * Death state for the minion, with all behaviour inherited from MonsterDieState.
 */
using UnityEngine;

public class DragonuteMinionDieState : MonsterDieState
{
	public DragonuteMinionDieState(MonsterRootBase owner) : base(owner)
	{
	}
}
