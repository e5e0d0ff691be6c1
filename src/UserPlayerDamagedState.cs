using UnityEngine;

/// <summary>
/// Plays the hit animation once with the agent stopped, then stands again.
/// </summary>
public class UserPlayerDamagedState : UserPlayerStateBase
{
	public UserPlayerDamagedState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._NavAgentController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.damage_001.FastToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		base.Update();
		if (_owner._AnimationController._IsPlaying == false)
		{
			ChangeIdleState();
		}
	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.Resume();
	}
}
