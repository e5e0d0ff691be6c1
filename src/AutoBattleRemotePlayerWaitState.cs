/*
 * Puts a remote player into a plain wait: movement stops and the idle animation plays.
 */
using UnityEngine;

public class AutoBattleRemotePlayerWaitState : AutoBattlePlayerStateBase
{
	public AutoBattleRemotePlayerWaitState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), false);
	}
}
