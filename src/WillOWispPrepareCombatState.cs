/*
 * WillOWisp prepare-combat state that only passes its owner to MonsterPrepareCombatState.
 */
using UnityEngine;

public class WillOWispPrepareCombatState : MonsterPrepareCombatState
{
	public WillOWispPrepareCombatState(MonsterRootBase owner) : base(owner)
	{

	}
}
