/*
 * Runs the monster to _TargetPosition and leaves when the move controller reports the move
 * cancelled or completed, or as soon as the monster can fight. Completion arrives as a MoveEvent
 * through OnMessage rather than being polled in Update.
 */
using OBTARIX;
using UnityEngine;

public class ObdeniaMonsterMoveToPositionState : ObdeniaBaseMonsterState
{
    public ObdeniaMonsterMoveToPositionState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString());
        _owner.transform.LookAt(_owner._TargetPosition);
        _owner._MoveController.MoveToTargetPosition(_owner._TargetPosition, _owner._NavAgentController.radius);
    }

    public override void Update()
    {
        // Combat readiness is checked every frame, so it can cut the run short before arrival.
        if (_owner._IsAbleCombat)
        {
            _owner.ChangeState(Constants.ObjectState.ActorPrepareCombat);
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isSuccessMsgProcess = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.MoveEvent:
                MoveEvent moveEvent = evt as MoveEvent;

                switch (moveEvent._moveEventType)
                {
                    case MoveEventType.Cancel:
                    case MoveEventType.Complete:
                        // After a cancelled or completed move, the monster goes back to idle, or
                        // to order-ready when playing by order.
                        if (!_owner.IsPlayingByOrder())
                        {
                            _owner.ChangeState(Constants.ObjectState.ActorIdle);
                        }
                        else
                        {
                            _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
                        }

                        isSuccessMsgProcess = true;
                        break;
                }
                break;
        }


        // Any other event returns false, and no base handler is consulted.
        return isSuccessMsgProcess;
    }
}
