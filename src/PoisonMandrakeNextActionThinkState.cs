/*
 * Next-action decision state for this monster, using the base behaviour unchanged.
 */
using UnityEngine;
using Constants;

public class PoisonMandrakeNextActionThinkState : MonsterNextActionThinkState
{
    public PoisonMandrakeNextActionThinkState(MonsterRootBase owner)
        : base(owner){}
}
