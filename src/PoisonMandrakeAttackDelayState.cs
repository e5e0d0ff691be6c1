/*
 * Attack-delay state for this monster; it adds nothing to the base behaviour.
 */
using UnityEngine;
using Constants;

public class PoisonMandrakeAttackDelayState : MonsterAttackDelayState
{
    public PoisonMandrakeAttackDelayState(MonsterRootBase owner)
        : base(owner){}
}
