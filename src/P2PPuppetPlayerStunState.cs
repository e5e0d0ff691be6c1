/*
 * Sets up a stunned puppet: the stun effect with the stun clip looping, the same values as the
 * base defaults.
 */
using UnityEngine;

/// <summary>
/// Stunned until the next act.
/// </summary>
public class P2PPuppetPlayerStunState : P2PPuppetPlayerAbnormalState
{
	public P2PPuppetPlayerStunState(P2PPuppetStateHandler handler) : base(handler)
	{
		_abnormalType = Constants.AbnormalType.Stun;
		_effectPrefab = Constants.CommonActorEffectPrefab.StunEffect;
		_clipName = Constants.ActorCommonAniName.stun_001.FastToString();
		_isAnimationStop = false;
	}
}
