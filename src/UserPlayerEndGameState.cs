using UnityEngine;

/// <summary>
/// The stage is over: the player stops and stands.
/// </summary>
public class UserPlayerEndGameState : UserPlayerStateBase
{
	public UserPlayerEndGameState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop, false);
	}
}
