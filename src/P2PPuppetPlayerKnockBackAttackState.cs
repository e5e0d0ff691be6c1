using UnityEngine;

/// <summary>
/// Counterattack out of a knock-back; _startPos is where the knock-back began.
/// </summary>
public class P2PPuppetPlayerKnockBackAttackState : P2PPuppetPlayerActionState
{
	protected Vector3 _startPos = default(Vector3);

	public override void SetActionValue(params object[] args)
	{
		if (args.Length > 0 && args[0] is Vector3)
		{
			_startPos = (Vector3)args[0];
		}
	}

	public P2PPuppetPlayerKnockBackAttackState(P2PPuppetStateHandler handler) : base(handler)
	{
		_clipName = Constants.ActorCommonAniName.knockback_atk_001.FastToString();
		_isAttackSpeed = true;
	}
}
