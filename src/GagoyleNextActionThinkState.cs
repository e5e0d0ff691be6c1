/*
 * Next-action decision state that only forwards its owner to the base.
 */
using UnityEngine;

public class GagoyleNextActionThinkState : MonsterNextActionThinkState
{
    public GagoyleNextActionThinkState(MonsterRootBase owner) : base(owner)
    {
    }

}
