/*
 * Knight damaged state that passes its owner to UserPlayerDamagedState, nothing more.
 */
using UnityEngine;

public class UserKnightDamagedState : UserPlayerDamagedState
{
    public UserKnightDamagedState( Player owner ) : base( owner )
    {
    }
}
