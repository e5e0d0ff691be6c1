/*
 * Knight knock-back state that only sets the base class's check-point ratio and total play time.
 */
using UnityEngine;

public class UserKnightKnockBackState : UserPlayerKnockBackState
{
    public UserKnightKnockBackState( Player owner )
    : base( owner )
    {
        _checkPointRatio = 0.568f;
        _totalPlayTime = 1.1025f;
    }
}
