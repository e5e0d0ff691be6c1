/*
 * Walks the monster to a random point near its spawn position and goes to idle when the move
 * completes, or to combat preparation as soon as it can fight. Leave restores the run move type
 * and halts the nav agent.
 */
using System;
using UnityEngine;

public class ObdeniaMonsterPatrolState : ObdeniaBaseMonsterState
{
    protected float _patrollArea = 3.0f;



    public ObdeniaMonsterPatrolState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Play(Constants.ActorCommonAniName.walk_001.FastToString());

        // The offset lies within 3 units of the spawn point. Its x and y become the world x and z,
        // and the spawn height is kept.
        Vector2 patrol = UnityEngine.Random.insideUnitCircle * _patrollArea;
        Vector3 patrolPos = new Vector3(_owner._SpawnPosition.x + patrol.x, _owner._SpawnPosition.y, _owner._SpawnPosition.z + patrol.y);

        _owner.SetMoveType(Actor.MoveType.Walk);
        _owner._MoveController.MoveToTargetPosition(patrolPos, _owner._Radius);
    }

    public override void Update()
    {
        if (_owner._IsAbleCombat)
        {
            _owner.ChangeState(Constants.ObjectState.ActorPrepareCombat);
        }
    }

    public override void Leave()
    {
        _owner.SetMoveType(Actor.MoveType.Run);
        _owner._NavAgentController.Stop();
        _owner._NavAgentController.speed = 0.0f;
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
                    // Only a completed move is handled; a cancelled move returns false and leaves
                    // the monster in this state.
                    case MoveEventType.Complete:
                        _owner.ChangeState(Constants.ObjectState.ActorIdle);

                        isSuccessMsgProcess = true;
                        break;
                }
                break;
        }

        return isSuccessMsgProcess;
    }
}
