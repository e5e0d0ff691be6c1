/*
 * Harpy combat-preparation state that inherits MonsterPrepareCombatState without any changes.
 */
using UnityEngine;

public class HarpyPrepareCombatState : MonsterPrepareCombatState
{
	public HarpyPrepareCombatState(MonsterRootBase owner) : base(owner) { }
}
