/*
 * Chase state that adds nothing to MonsterChaseState beyond its constructor.
 */
using UnityEngine;

public class GagoyleChaseState : MonsterChaseState
{
    public GagoyleChaseState(MonsterRootBase owner) : base(owner)
    {
    }
}
