/*
 * At game end the player plays the idle animation and its movement is stopped.
 */
using UnityEngine;

public class AutoBattlePlayerEndGameState : AutoBattlePlayerStateBase
{
    public AutoBattlePlayerEndGameState(Player owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), false);
        _owner._MoveController.Stop();
	}
}
