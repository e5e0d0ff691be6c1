/*
 * Imp knock-back state; all behaviour comes unchanged from MonsterKnockBackState.
 */
using UnityEngine;

public class ImpKnockBackState : MonsterKnockBackState
{
	public ImpKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}
