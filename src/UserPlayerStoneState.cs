using UnityEngine;

/// <summary>
/// Turned to stone: the animation stands still for the buff time.
/// </summary>
public class UserPlayerStoneState : UserPlayerAbnormalState
{
	public UserPlayerStoneState(Player owner) : base(owner)
	{
		_abnormalType = Constants.AbnormalType.Stone;
		_effectPrefab = Constants.CommonActorEffectPrefab.StoneEffect;
		_clipName = Constants.ActorCommonAniName.idle_001.FastToString();
		_isAnimationStop = true;
	}
}
