/*
 * Land shark prepare-combat state, inheriting all behaviour from its base.
 */
using UnityEngine;

public class LandSharkPrepareCombatState : MonsterPrepareCombatState
{
	public LandSharkPrepareCombatState(MonsterRootBase owner) : base(owner) { }
}
