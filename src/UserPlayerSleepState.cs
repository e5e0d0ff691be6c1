/*
 * Sleep version of the abnormal state: for the set time it shows the sleep effect and keeps the
 * idle clip looping rather than freezing the current one.
 */
using UnityEngine;

/// <summary>
/// Asleep for the buff time.
/// </summary>
public class UserPlayerSleepState : UserPlayerAbnormalState
{
	public UserPlayerSleepState(Player owner) : base(owner)
	{
		_abnormalType = Constants.AbnormalType.Sleep;
		_effectPrefab = Constants.CommonActorEffectPrefab.SleepEffect;
		_clipName = Constants.ActorCommonAniName.idle_001.FastToString();
		_isAnimationStop = false;
	}
}
