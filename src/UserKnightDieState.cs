/*
 * Knight die state that passes its owner to UserPlayerDieState, nothing more.
 */
using UnityEngine;

public class UserKnightDieState : UserPlayerDieState
{
    public UserKnightDieState( Player owner ) : base( owner )
    {
    }
}
