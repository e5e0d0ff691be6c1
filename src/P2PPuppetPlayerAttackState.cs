using UnityEngine;

/// <summary>
/// Default attack of the remote player; the class states play the combo clip and its hits.
/// </summary>
public class P2PPuppetPlayerAttackState : P2PPuppetPlayerActionState
{

	public P2PPuppetPlayerAttackState(P2PPuppetStateHandler handler) : base(handler)
	{
		_clipName = Constants.ActorCommonAniName.idle_001.FastToString();
		_isAttackSpeed = true;
	}
}
