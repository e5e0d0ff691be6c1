/*
 * Assassin die state that adds nothing to the player die state.
 */
using UnityEngine;

public class UserAssassinDieState : UserPlayerDieState
{
    public UserAssassinDieState(Player owner) : base(owner) { }
}
