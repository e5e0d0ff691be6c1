/*
 * Idle state for this monster, inheriting all behaviour from MonsterIdleState.
 */
using UnityEngine;
using Constants;

public class PoisonMandrakeIdleState : MonsterIdleState
{
	public PoisonMandrakeIdleState(MonsterRootBase owner) 
		: base(owner) {}
}
