using UnityEngine;

/// <summary>
/// Plays the level-up animation in place, then stands again.
/// </summary>
public class UserPlayerLevelUpState : UserPlayerStateBase
{
	public UserPlayerLevelUpState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.levelup_001.FastToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		base.Update();
		if (_owner._AnimationController._IsPlaying == false)
		{
			ChangeIdleState();
		}
	}
}
