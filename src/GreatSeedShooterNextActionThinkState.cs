/*
 * Uses MonsterNextActionThinkState's behaviour unchanged for this monster.
 */
using UnityEngine;

public class GreatSeedShooterNextActionThinkState : MonsterNextActionThinkState {
	public GreatSeedShooterNextActionThinkState(MonsterRootBase owner) : base(owner) {
  }
}
