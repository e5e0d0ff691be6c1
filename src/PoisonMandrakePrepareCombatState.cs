/*
 * Combat-preparation state for this monster; all behaviour comes from its base.
 */
using UnityEngine;
using Constants;

public class PoisonMandrakePrepareCombatState : MonsterPrepareCombatState
{
    public PoisonMandrakePrepareCombatState(MonsterRootBase owner)
        : base(owner){}
}
