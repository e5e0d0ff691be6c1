/*
 * Prepare-combat state for the minion, with all behaviour inherited from
 * MonsterPrepareCombatState.
 */
using UnityEngine;

public class DragonuteMinionPrepareCombatState : MonsterPrepareCombatState
{
	public DragonuteMinionPrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}
