/*
 * Walks a monster to a random point around its spawn position. Arriving switches it to idle, and
 * becoming able to fight switches it to prepare-combat. Leave restores run movement, stops the
 * agent and resets the spawn rotation.
 */
using Ralrerix;
using Map;
using UnityEngine;

public class MonsterPatrolState : BaseMonsterState
{
    /// <summary>
    /// This default is replaced by _PatrolScope on every Enter.
    /// </summary>
    protected float _patrollArea = 0.03f;

    public MonsterPatrolState(MonsterRootBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _patrollArea = _owner._PatrolScope;

        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.walk_001), _owner._AtkSpeed, WrapMode.Loop, false);

        // The circle's x and y become world x and z, and y stays at spawn height, so the point
        // lies within _PatrolScope of spawn on the ground plane.
        Vector2 temp = UnityEngine.Random.insideUnitCircle * _patrollArea;
        Vector3 randomPosition = new Vector3(_owner._SpawnPosition.x + temp.x, _owner._SpawnPosition.y, _owner._SpawnPosition.z + temp.y);
        _owner.SetMoveType(Actor.MoveType.Walk);
        // The owner's radius is passed with the target point.
        _owner._MoveController.MoveToTargetPosition(randomPosition, _owner._Radius);
    }

    public override void Update()
    {
        if (_owner._IsAbleCombat)
        {
            _owner.ChangeState(Constants.ObjectState.ActorPrepareCombat, true);
        }
    }

    public override void Leave()
    {
        _owner.SetMoveType(Actor.MoveType.Run);
        _owner._NavAgentController.Stop(false);
        _owner._NavAgentController.speed = 0.0f;

        // The spawn rotation is restored however patrol ended, including when it was left for
        // combat.
        _owner.transform.rotation = _owner._SpawnRotation;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bExit = false;

        switch(evt._commonEventType)
        {
            case CommonEventType.MoveEvent:
                MoveEvent destEvent = evt as MoveEvent;

                switch(destEvent._moveEventType)
                {
                    // Only the Complete move event ends patrol; other move events are not handled.
                    case MoveEventType.Complete:
                        _owner.ChangeState(Constants.ObjectState.ActorIdle,true);
                        bExit = true;
                        break;
                }
                break;
        }

        return bExit;
    }
}
