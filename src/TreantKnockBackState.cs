/*
 * Knock-back state for the treant, all behaviour inherited from MonsterKnockBackState.
 */
using UnityEngine;

public class TreantKnockBackState : MonsterKnockBackState
{
	public TreantKnockBackState(MonsterRootBase owner) : base(owner) {}
}
