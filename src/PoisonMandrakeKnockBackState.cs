/*
 * Knock-back state for this monster; all behaviour comes from MonsterKnockBackState.
 */
using UnityEngine;
using Constants;

public class PoisonMandrakeKnockBackState : MonsterKnockBackState
{
    public PoisonMandrakeKnockBackState(MonsterRootBase owner)
        : base(owner){}
}
