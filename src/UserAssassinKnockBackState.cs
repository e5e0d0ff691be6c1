/*
 * Knock-back state giving the base its Assassin check-point ratio and total play time.
 */
using UnityEngine;

public class UserAssassinKnockBackState : UserPlayerKnockBackState
{
    public UserAssassinKnockBackState(Player owner) : base(owner) 
    { 
        _checkPointRatio = 0.568f;
        _totalPlayTime = 1.1025f;
    }
}
