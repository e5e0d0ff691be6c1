using UnityEngine;

/// <summary>
/// Thrown back by a hit; the class states set the clip length (_totalPlayTime) and the counter point (_checkPointRatio).
/// </summary>
public class P2PPuppetPlayerKnockBackState : P2PPuppetPlayerActionState
{
	protected float _checkPointRatio = 0.0f;
	protected float _totalPlayTime = 0.0f;

	public P2PPuppetPlayerKnockBackState(P2PPuppetStateHandler handler) : base(handler)
	{
		_clipName = Constants.ActorCommonAniName.knockback_001.FastToString();
		_isAttackSpeed = false;
	}
}
