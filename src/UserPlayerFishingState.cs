using UnityEngine;

/// <summary>
/// Fishing in the village: casts, then holds the fishing loop until the fishing manager sends
/// the player back to idle.
/// </summary>
public class UserPlayerFishingState : UserPlayerStateBase
{
	protected bool _isLoop = false;

	public UserPlayerFishingState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_isLoop = false;
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_start_001.FastToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		base.Update();
		if (!_isLoop && _owner._AnimationController._IsPlaying == false)
		{
			_isLoop = true;
			_owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_loop_001.FastToString(), WrapMode.Loop, false);
		}
	}

	public override void Leave()
	{
		base.Leave();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_end_001.FastToString(), WrapMode.Once, true);
	}
}
