/*
 * Moves the monster a short distance straight away from its target. It returns to decision making
 * when the move ends or after _LimitRunAwayTime seconds, whichever comes first. IsAbleChange lets
 * the state refuse entry, and messages other than move results fall through to the base handler.
 */
using OBTARIX;
using UnityEngine;

public class ObdeniaMonsterRunAwayState : ObdeniaBaseMonsterState
{
    protected float _currentRunAwayTime = 0.0f;
    protected readonly float _LimitRunAwayTime = 3.0f;
    /// <summary>
    /// IsAbleChange refuses entry while this count is zero or less; it starts at 1.
    /// </summary>
    protected int _awayCount = 1;
    protected float _runAwayLength = 0.049999997f;



    public ObdeniaMonsterRunAwayState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override bool IsAbleChange()
    {
        bool isAbleChange = true;

        if (_awayCount <= 0)
        {
            isAbleChange = false;
        }

        return isAbleChange;
    }

    public override void Enter()
    {
        base.Enter();

        _currentRunAwayTime = 0.0f;

        // Without a target there is no direction to flee from, so the state is left immediately.
        if (_owner._TargetObject == null)
        {
            // 명령 처리를 설정하지 않았다면..
            if (!_owner.IsPlayingByOrder())
            {
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
            }

            return;
        }

        _owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.ToString(), false);

        // The flee point lies _runAwayLength from the owner, along the line from the target
        // through the owner.
        Vector3 runAwayPos = _owner.transform.position + (_owner.transform.position - _owner._TargetObject.transform.position).normalized * _runAwayLength;

        NavMeshHit hit;

        // The navmesh is searched within that same distance using area mask -1, which means all
        // areas; if no point is found, the unsnapped point is used.
        if (NavMesh.SamplePosition(runAwayPos, out hit, _runAwayLength, -1))
        {
            runAwayPos = hit.position;
        }

        _owner._MoveController.MoveToTargetPosition(runAwayPos, 0.5f);
    }

    public override void Update()
    {
        // The timer ends the flight after 3 seconds even if the move has not reported completion.
        if (_currentRunAwayTime >= _LimitRunAwayTime)
        {
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
        }
        else
        {
            _currentRunAwayTime += Time.deltaTime;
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
                        // 명령 처리를 설정하지 않았다면..
                        if (!_owner.IsPlayingByOrder())
                        {
                            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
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

        if (isSuccessMsgProcess)
        {
            return true;
        }

        // Unhandled messages go to the base OnMessage.
        return base.OnMessage(senderObj, evt);
    }
}
