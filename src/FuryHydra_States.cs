/*
 * Fire hydra versions of skills 1 and 2 that set the bone names the base Enter looks up, so the
 * assignment has to come before base.Enter().
 */
using UnityEngine;
using Constants;

public class FuryHydraSkill1State : HydraSkill1State
{
	public FuryHydraSkill1State(MonsterRootBase owner) : base(owner)
	{}

	public override void Enter()
	{
		_mouthString = "fire_hydra_link_bone_mouse";
		base.Enter();
	}
}

public class FuryHydraSkill2State : HydraSkill2State
{
	public FuryHydraSkill2State(MonsterRootBase owner) : base(owner)
	{}

	public override void Enter()
	{
		_breathString = "Point002";
		base.Enter();
	}
}
