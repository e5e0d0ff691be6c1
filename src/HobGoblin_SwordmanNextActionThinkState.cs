/*
 * Swordsman next-action-think state; its behavior comes entirely from MonsterNextActionThinkState.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class HobGoblin_SwordmanNextActionThinkState : MonsterNextActionThinkState
{
    public HobGoblin_SwordmanNextActionThinkState(MonsterRootBase owner) : base(owner){}
}
