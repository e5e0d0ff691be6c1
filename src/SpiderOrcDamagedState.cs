/*
 * Damaged state that differs from MonsterDamagedState only by always playing the damage_001 clip.
 */
using UnityEngine;

public class SpiderOrcDamagedState : MonsterDamagedState
{
	public SpiderOrcDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
	public override string GetAniClipName()
	{
		return Constants.ActorCommonAniName.damage_001.FastToString();
	}
}
