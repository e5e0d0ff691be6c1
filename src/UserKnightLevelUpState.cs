/*
 * Knight level-up state that passes its owner to UserPlayerLevelUpState, nothing more.
 */
using UnityEngine;

public class UserKnightLevelUpState : UserPlayerLevelUpState
{
    public UserKnightLevelUpState( Player owner ) : base( owner )
    {
    }
}
