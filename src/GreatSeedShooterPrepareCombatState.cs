/*
 * Uses MonsterPrepareCombatState's behaviour unchanged for this monster.
 */
using UnityEngine;

public class GreatSeedShooterPrepareCombatState : MonsterPrepareCombatState {
	public GreatSeedShooterPrepareCombatState(MonsterRootBase owner) : base(owner) {
  }
}
