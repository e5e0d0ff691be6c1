using UnityEngine;

/// <summary>
/// Frozen: the animation stands still for the buff time.
/// </summary>
public class UserPlayerFrozenState : UserPlayerAbnormalState
{
	public UserPlayerFrozenState(Player owner) : base(owner)
	{
		_abnormalType = Constants.AbnormalType.Frozen;
		_effectPrefab = Constants.CommonActorEffectPrefab.FrozenEffect;
		_clipName = Constants.ActorCommonAniName.idle_001.FastToString();
		_isAnimationStop = true;
	}
}
