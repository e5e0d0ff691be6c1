/*
 * Knight magnet state that passes its owner to UserPlayerMagnetState, nothing more.
 */
using UnityEngine;

public class UserKnightMagnetState : UserPlayerMagnetState
{

    public UserKnightMagnetState( Player owner ) : base( owner )
    {
    }
}
