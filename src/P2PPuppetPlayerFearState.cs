using UnityEngine;

/// <summary>
/// Afraid until the next act; the remote positions move it.
/// </summary>
public class P2PPuppetPlayerFearState : P2PPuppetPlayerAbnormalState
{
	public P2PPuppetPlayerFearState(P2PPuppetStateHandler handler) : base(handler)
	{
		_abnormalType = Constants.AbnormalType.Fear;
		_effectPrefab = Constants.CommonActorEffectPrefab.FearEffect;
		_clipName = Constants.ActorCommonAniName.run_001.FastToString();
		_isAnimationStop = false;
	}
}
