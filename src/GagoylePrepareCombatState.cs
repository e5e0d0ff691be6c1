/*
 * Combat-preparation state that adds nothing beyond MonsterPrepareCombatState.
 */
using UnityEngine;

public class GagoylePrepareCombatState : MonsterPrepareCombatState
{
    public GagoylePrepareCombatState(MonsterRootBase owner) : base(owner)
    {
    }
}
