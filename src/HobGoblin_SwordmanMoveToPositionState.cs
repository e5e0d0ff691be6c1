/*
 * Swordsman move-to-position state, with all behavior from MonsterMoveToPositionState.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class HobGoblin_SwordmanMoveToPositionState : MonsterMoveToPositionState
{
	public HobGoblin_SwordmanMoveToPositionState(MonsterRootBase owner) : base(owner){}
}
