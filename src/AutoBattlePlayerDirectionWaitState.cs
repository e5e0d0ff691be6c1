/*
 * Holds the player still in idle: Enter stops both the nav agent and the move controller and plays
 * the idle clip.
 */
using UnityEngine;

public class AutoBattlePlayerDirectionWaitState : AutoBattlePlayerStateBase
{
	public AutoBattlePlayerDirectionWaitState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._NavAgentController.Stop(false);
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), false);
	}
}
