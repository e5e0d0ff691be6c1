/*
 * Puppet assassin knockback, changing only the inherited total play time value.
 */
using UnityEngine;


public class P2PPuppetAssassinKnockBackState : P2PPuppetPlayerKnockBackState
{
    public P2PPuppetAssassinKnockBackState(P2PPuppetStateHandler handler)
        : base(handler)
    {
        _totalPlayTime = 0.977022f;
    }
}
