/*
 * Swordsman stun state; it only forwards its owner to MonsterStunState.
 */
using UnityEngine;
using Constants;

public class HobGoblin_SwordmanStunState : MonsterStunState
{
    public HobGoblin_SwordmanStunState(MonsterRootBase owner) : base(owner){}
}
