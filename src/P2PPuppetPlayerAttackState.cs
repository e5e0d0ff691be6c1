using UnityEngine;

/// <summary>
/// Default attack of the remote player; the class states play the combo clip and its hits.
/// </summary>
public class P2PPuppetPlayerAttackState : P2PPuppetPlayerActionState
{
	/// <summary>
	/// Key indexes of the attack events of the default combo.
	/// </summary>
	public enum AttackDefault
	{
		Combo1 = 1,
		Combo2 = 2,
		Combo3 = 3,
		Combo4 = 4,
		Combo5 = 5,
		Combo6 = 6,
	}

	public P2PPuppetPlayerAttackState(P2PPuppetStateHandler handler) : base(handler)
	{
		_clipName = Constants.ActorCommonAniName.idle_001.FastToString();
		_isAttackSpeed = true;
	}
}
