/*
 * Knockback state built on MonsterDamagedState that, like the damaged state, always plays the
 * damage_001 clip.
 */
using UnityEngine;

public class SpiderOrcKnockbackState : MonsterDamagedState
{
	public SpiderOrcKnockbackState(MonsterRootBase owner) : base(owner)
	{
	}
	public override string GetAniClipName()
	{
		return Constants.ActorCommonAniName.damage_001.FastToString();
	}
}
