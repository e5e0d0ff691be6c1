/*
 * Knight end-game state that passes its owner to UserPlayerEndGameState, nothing more.
 */
using UnityEngine;

public class UserKnightEndGameState : UserPlayerEndGameState
{
    public UserKnightEndGameState( Player owner ) : base( owner )
    {
    }
}
