/*
 * Global state for the user-controlled assassin; uses the player global state unchanged.
 */
using UnityEngine;


public class UserAssassinGlobalState : UserPlayerGlobalState
{
    public UserAssassinGlobalState(Player owner)
        : base(owner)
    { }
}
