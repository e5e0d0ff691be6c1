/*
 * Swordsman global state, set first in InitStateMachine; behavior comes from MonsterGlobalState.
 */
using UnityEngine;
using Constants;

public class HobGoblin_SwordmanGlobalState : MonsterGlobalState
{
    public HobGoblin_SwordmanGlobalState(MonsterRootBase owner) : base(owner){}
}
