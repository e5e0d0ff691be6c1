using UnityEngine;

/// <summary>
/// Turned to stone until the next act.
/// </summary>
public class P2PPuppetPlayerStoneState : P2PPuppetPlayerAbnormalState
{
	public P2PPuppetPlayerStoneState(P2PPuppetStateHandler handler) : base(handler)
	{
		_abnormalType = Constants.AbnormalType.Stone;
		_effectPrefab = Constants.CommonActorEffectPrefab.StoneEffect;
		_clipName = Constants.ActorCommonAniName.idle_001.FastToString();
		_isAnimationStop = true;
	}
}
