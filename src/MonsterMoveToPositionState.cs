/*
 * Runs the monster to _TargetPosition and ends on events. Reaching or cancelling the move switches
 * to ActorIdle. Update diverts to ActorPrepareCombat as soon as the owner can fight.
 */
using UnityEngine;

/// <summary>
/// 몬스터 타입별 이벤트 스테이트가 기본이 되는 클래스
/// </summary>
public class MonsterMoveToPositionState : BaseMonsterState
{
    public MonsterMoveToPositionState(MonsterRootBase owner) : base(owner) { }

    public override void Enter()
    {
        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.run_001), _owner._AtkSpeed, WrapMode.Loop, false);
        _owner.transform.LookAt(_owner._TargetPosition);
        // Uses the nav agent's radius as the stopping distance.
        _owner._MoveController.MoveToTargetPosition(_owner._TargetPosition, _owner._NavAgentController.radius);
    }

    public override void Update()
    {
        if ( _owner._IsAbleCombat )
            _owner.ChangeState(Constants.ObjectState.ActorPrepareCombat);           // 전투상태 전이
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bProcess = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.MoveEvent:
                var moveEvt = evt as MoveEvent;

                // Move event subtypes other than Cancel and Complete return false and are left
                // unprocessed.
                switch (moveEvt._moveEventType)
                {
                    case MoveEventType.Cancel:
                    case MoveEventType.Complete:        // 목표위치 도달
                        _owner.ChangeState(Constants.ObjectState.ActorIdle);
                        bProcess = true;
                        break;
                }

                break;
        }

        return bProcess;
    }
}
