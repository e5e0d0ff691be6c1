/*
 * Move-to-position state for this monster, with no behaviour of its own.
 */
using UnityEngine;

public class PoisonMandrakeMoveToPositionState : MonsterMoveToPositionState
{
	public PoisonMandrakeMoveToPositionState(MonsterRootBase owner) 
		: base(owner){}
}
