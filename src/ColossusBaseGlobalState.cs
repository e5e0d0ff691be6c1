/*
 * Gives colossus bosses a global state that adds nothing to MonsterGlobalState.
 */
using UnityEngine;
using Global;
using InGameDataTypes;
using Constants;

public class ColossusBaseGlobalState : MonsterGlobalState
{
	public ColossusBaseGlobalState(MonsterRootBase owner) : base( owner )
	{
	}
}
