/*
 * Swordsman idle state, entered last by InitStateMachine; behavior comes from MonsterIdleState.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class HobGoblin_SwordmanIdleState : MonsterIdleState
{
    public HobGoblin_SwordmanIdleState(MonsterRootBase owner) : base(owner){}
}
