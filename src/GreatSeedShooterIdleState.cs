/*
 * Uses MonsterIdleState's behaviour unchanged for this monster.
 */
using UnityEngine;

public class GreatSeedShooterIdleState : MonsterIdleState {
	public GreatSeedShooterIdleState(MonsterRootBase owner) : base(owner) { }
}
