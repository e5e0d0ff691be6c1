/*
 * Knight attack-delay state that passes its owner to UserPlayerAttackDelayState and adds nothing
 * else.
 */
using UnityEngine;

public class UserKnightAttackDelayState : UserPlayerAttackDelayState
{
    public UserKnightAttackDelayState( Player owner ) : base( owner )
    {
    }
}
