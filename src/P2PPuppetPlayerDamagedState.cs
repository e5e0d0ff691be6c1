using UnityEngine;

/// <summary>
/// Plays the hit animation once.
/// </summary>
public class P2PPuppetPlayerDamagedState : P2PPuppetPlayerActionState
{

	public P2PPuppetPlayerDamagedState(P2PPuppetStateHandler handler) : base(handler)
	{
		_clipName = Constants.ActorCommonAniName.damage_001.FastToString();
		_isAttackSpeed = false;
	}
}
