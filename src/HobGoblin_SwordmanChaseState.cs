/*
 * Swordsman chase state, inheriting all chase behavior from MonsterChaseState.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class HobGoblin_SwordmanChaseState : MonsterChaseState
{
    public HobGoblin_SwordmanChaseState(MonsterRootBase owner) : base(owner){}
}
