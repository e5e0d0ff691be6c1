/*
 * Attack-delay state that adds nothing, so MonsterAttackDelayState decides all its behaviour.
 */
using UnityEngine;

public class GoblinSoldierAttackDelayState : MonsterAttackDelayState
{
    public GoblinSoldierAttackDelayState(MonsterRootBase owner)
        : base(owner) {}
}
