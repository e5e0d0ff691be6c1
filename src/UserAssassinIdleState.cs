/*
 * Manual-play idle state for the assassin, inheriting player idle behavior unchanged.
 */
using UnityEngine;


public class UserAssassinIdleState : UserPlayerIdleState
{
    public UserAssassinIdleState(Player owner)
        : base(owner)
    { }
}
