/*
 * Puppet knock-back state for Hammerlin that sets the same knock-back timing values as the
 * auto-battle state.
 */
using UnityEngine;

public class P2PPuppetHammerlinKnockBackState : P2PPuppetPlayerKnockBackState
{
	public P2PPuppetHammerlinKnockBackState(P2PPuppetStateHandler handler)
		: base(handler)
	{
		_checkPointRatio = 0.568f;
		_totalPlayTime = 0.977022f;
	}
}
