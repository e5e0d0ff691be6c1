/*
 * Manual-play run state for the assassin; running logic comes entirely from the player.
 */
using UnityEngine;


public class UserAssassinRunState : UserPlayerRunState
{
    public UserAssassinRunState(Player owner)
        : base(owner)
    { }
}
