/*
 * Assassin attack-delay state that adds nothing to the player attack-delay state.
 */
using UnityEngine;
using Define;

public class UserAssassinAttackDelayState : UserPlayerAttackDelayState
{
    public UserAssassinAttackDelayState(Player owner) : base(owner) { }
}
