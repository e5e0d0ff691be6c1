/*
 * Sets up a frozen puppet: it shows the frozen effect and pauses its current clip instead of
 * playing one.
 */
using UnityEngine;

/// <summary>
/// Frozen until the next act.
/// </summary>
public class P2PPuppetPlayerFrozenState : P2PPuppetPlayerAbnormalState
{
	public P2PPuppetPlayerFrozenState(P2PPuppetStateHandler handler) : base(handler)
	{
		_abnormalType = Constants.AbnormalType.Frozen;
		_effectPrefab = Constants.CommonActorEffectPrefab.FrozenEffect;
		// Because _isAnimationStop is true, this clip name is never played.
		_clipName = Constants.ActorCommonAniName.idle_001.FastToString();
		_isAnimationStop = true;
	}
}
