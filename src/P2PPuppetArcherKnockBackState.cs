/*
 * Puppet archer knockback that sets its own total play time over the player base.
 */
using UnityEngine;

public class P2PPuppetArcherKnockBackState : P2PPuppetPlayerKnockBackState
{
    public P2PPuppetArcherKnockBackState(P2PPuppetStateHandler handler) : base(handler)
    {
        _totalPlayTime = 0.977022f;
    }
}
