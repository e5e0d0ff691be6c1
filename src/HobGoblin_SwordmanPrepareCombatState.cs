/*
 * Swordsman prepare-combat state, with all behavior from MonsterPrepareCombatState.
 */
using UnityEngine;
using Constants;

public class HobGoblin_SwordmanPrepareCombatState : MonsterPrepareCombatState
{
	public HobGoblin_SwordmanPrepareCombatState(MonsterRootBase owner) : base(owner){}
}
