using UnityEngine;

/// <summary>
/// Attack swung while running, at attack speed.
/// </summary>
public class P2PPuppetPlayerRunAttackState : P2PPuppetPlayerActionState
{

	public P2PPuppetPlayerRunAttackState(P2PPuppetStateHandler handler) : base(handler)
	{
		_clipName = Constants.ActorCommonAniName.run_atk_001.FastToString();
		_isAttackSpeed = true;
	}
}
