/*
 * Gives colossus bosses a prepare-combat state that adds nothing to its base.
 */
using UnityEngine;
using Global;
using Constants;

public class ColossusBasePrepareCombatState : MonsterPrepareCombatState
{
	public ColossusBasePrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}
