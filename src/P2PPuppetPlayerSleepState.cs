/*
 * Sets up a sleeping puppet: the sleep effect with the idle clip looping.
 */
using UnityEngine;

/// <summary>
/// Asleep until the next act.
/// </summary>
public class P2PPuppetPlayerSleepState : P2PPuppetPlayerAbnormalState
{
	public P2PPuppetPlayerSleepState(P2PPuppetStateHandler handler) : base(handler)
	{
		_abnormalType = Constants.AbnormalType.Sleep;
		_effectPrefab = Constants.CommonActorEffectPrefab.SleepEffect;
		_clipName = Constants.ActorCommonAniName.idle_001.FastToString();
		_isAnimationStop = false;
	}
}
