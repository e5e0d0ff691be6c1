/*
 * Attack-delay state for Mandrake that adds no behavior to MonsterAttackDelayState.
 */
using UnityEngine;

/**
 * 멘드라고 AttackDelay
 */
public class MandrakeAttackDelayState : MonsterAttackDelayState
{	
	public MandrakeAttackDelayState(MonsterRootBase owner) : base(owner)
	{}

	
}
