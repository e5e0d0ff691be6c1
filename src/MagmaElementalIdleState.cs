/*
 * Idle state for the magma elemental, taking all of its behaviour from the shared monster idle
 * state.
 */
using UnityEngine;
using UnityEngine.Assertions;

using Constants;

public class MagmaElementalIdleState : MonsterIdleState
{
    //============================================================================
    public MagmaElementalIdleState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
