/*
 * When the lumbermill becomes active, it starts a looping idle animation on part 2.
 */
using UnityEngine;

public class LumbermillActiveState : BuildingActiveState 
{
	public LumbermillActiveState(BuildingBase owner)
		: base(owner)
	{

	}

	public override void Enter()
	{
		base.Enter();

		PlayIdleAni();
	}

	protected void PlayIdleAni()
	{
		string clipName = "_idle";
		// Loop mode makes the controller crossfade into the idle clip, and the clip keeps
		// repeating until something else plays.
		_owner._BuildingAniController.Play(_owner.GetPartsName(2), clipName, WrapMode.Loop);
	}
}
