/*
 * Magma jelly prepare-combat state with MonsterPrepareCombatState's behaviour unchanged.
 */
using UnityEngine;
using Constants;

public class MagmaJellyPrepareCombatState : MonsterPrepareCombatState
{
	public MagmaJellyPrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}
