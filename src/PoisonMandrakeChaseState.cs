/*
 * Chase state for this monster; all behaviour comes from MonsterChaseState.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class PoisonMandrakeChaseState : MonsterChaseState
{
    public PoisonMandrakeChaseState(MonsterRootBase owner) 
        : base(owner){}
}
