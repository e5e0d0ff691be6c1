/*
 * Damaged state for the minion, with all behaviour inherited from MonsterDamagedState.
 */
using UnityEngine;

public class DragonuteMinionDamagedState : MonsterDamagedState
{
	public DragonuteMinionDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
}
