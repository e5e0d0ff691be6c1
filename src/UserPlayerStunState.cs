using UnityEngine;

/// <summary>
/// Stunned: plays the stun loop for the buff time.
/// </summary>
public class UserPlayerStunState : UserPlayerAbnormalState
{
	public UserPlayerStunState(Player owner) : base(owner)
	{
		_abnormalType = Constants.AbnormalType.Stun;
		_effectPrefab = Constants.CommonActorEffectPrefab.StunEffect;
		_clipName = Constants.ActorCommonAniName.stun_001.FastToString();
		_isAnimationStop = false;
	}
}
