/*
 * Land shark move-to-position state, inheriting all behaviour from its base.
 */
using UnityEngine;

public class LandSharkMoveToPositionState : MonsterMoveToPositionState
{
	public LandSharkMoveToPositionState(MonsterRootBase owner) : base(owner) { }
}
