using UnityEngine;

/// <summary>
/// The fury gauge is full: releases the fury buffs, then the player stands again.
/// </summary>
public class UserPlayerFuryStartState : UserPlayerStateBase
{
	public UserPlayerFuryStartState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._MoveController.Stop();
		_owner.FuryStart();
	}

	public override void Update()
	{
		base.Update();
		ChangeIdleState();
	}
}
