/*
 * Gives colossus bosses an idle state that adds nothing to its base.
 */
using UnityEngine;
using Global;
using Constants;

public class ColossusBaseIdleState : RaidMonsterBaseIdelState
{
	public ColossusBaseIdleState(MonsterRootBase owner) : base(owner)
	{
	}
}
