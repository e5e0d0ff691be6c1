/*
 * Drake combat-prepare state; all behaviour comes from MonsterPrepareCombatState.
 */
using UnityEngine;
using Constants;

public class DrakePrepareCombatState : MonsterPrepareCombatState
{
	public DrakePrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}
