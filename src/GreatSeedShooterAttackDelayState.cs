/*
 * Monster attack-delay state that keeps the owner from chasing its target.
 */
using UnityEngine;

public class GreatSeedShooterAttackDelayState : MonsterAttackDelayState {
    
    public GreatSeedShooterAttackDelayState(MonsterRootBase owner) : base(owner) {
        _isTraceMove = false;
    }
}
