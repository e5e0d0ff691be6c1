using UnityEngine;

/// <summary>
/// Pulled by a grabbing attack; the remote positions move it.
/// </summary>
public class P2PPuppetPlayerMagnetState : P2PPuppetPlayerAbnormalState
{
	public P2PPuppetPlayerMagnetState(P2PPuppetStateHandler handler) : base(handler)
	{
		_abnormalType = Constants.AbnormalType.Stun;
		_effectPrefab = Constants.CommonActorEffectPrefab.StunEffect;
		_clipName = Constants.ActorCommonAniName.stun_001.FastToString();
		_isAnimationStop = false;
	}
}
