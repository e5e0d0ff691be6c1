/*
 * Runs the monster toward its target on the nav agent and watches for the chase failing. Each
 * Update, while a target and an agent path exist and the outline gap is at least 0.02, it switches
 * to ActorDetourChase in two cases: the agent has stayed below half speed for 2 seconds, or the
 * position checker started in Enter reports a stay. With no target or no path, it goes to
 * ActorNextActionThink.
 */
using UnityEngine;

/// <summary>
/// 몬스터 타입별 이벤트 스테이트가 기본이 되는 클래스
/// </summary>
public class MonsterChaseState : BaseMonsterState
{
    protected float _curStayTime = 0f;  // 움직이지 못하고 멈춰있는 시간을 재는 변수
    protected float _curSlowTime = 0f;  // 추적시 속도가 Agent속도의 50%이하로 떨어진 시간을 재는 변수

    protected Vector3 _prevPosition = Vector3.zero;

    public MonsterChaseState(MonsterRootBase owner) : base(owner) { }

    public override void SetActionValue(params object[] args)
    {
        // The argument is scaled by 0.01, so 250 becomes an attack detection range of 2.5. Enter
        // then uses that range as the chase stop distance.
        if (args[0] is float)
            _owner._DetectAttackRange = (float)args[0] * 0.01f;
    }

    public override void Enter()
    {
        if( _owner._TargetObject != null )
        {
            _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.run_001), _owner._AtkSpeed, WrapMode.Loop, false);
            _owner.transform.LookAt( _owner._TargetObject.transform );
            _owner._MoveController.MoveToTargetObject(_owner._TargetObject, _owner._DetectAttackRange);
        }

        _prevPosition   = _owner.transform.position;
        _curStayTime    = 0f;
        _curSlowTime    = 0f;

        _owner._PositionChecker.StartCheck(_owner.transform.position, 2f);
    }

    public override void Update()
    {
        // 추적 중인 대상에게 도달하지 못할때(레이어가 다를경우 이리로 들어올 수 있음)
        if ( _owner._TargetObject != null && _owner._NavAgentController._Agent.hasPath )
        {
            float fTargetDis = Vector3.Distance(_owner._TargetObject.transform.position, _owner.transform.position) - this._owner._Radius - this._owner._TargetObject._Radius ;
            if (fTargetDis >= 0.02f)
            {
                if (SpeedCheck() || StayCheck())        // 느려졌거나 진행을 못할때
                    _owner.ChangeState(Constants.ObjectState.ActorDetourChase);
            }
        } 
        else
        {
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
        }
        
        _prevPosition = _owner.transform.position;
    }

    /// <summary>
    /// The condition is equivalent to velocity below half the agent speed. With speed 4 and
    /// velocity 1.5, 4 - 1.5 = 2.5 exceeds 2, so slow time accumulates. Any faster frame resets it,
    /// so 2 continuous seconds are required.
    /// </summary>
    protected bool SpeedCheck()
    {
        // 이동 속도가 일정 시간 동안 Agent속도의 절반보다 낮으면 추적대상과 너무 가까움
        if ((_owner._NavAgentController._Agent.speed - _owner._NavAgentController._Agent.velocity.magnitude) > _owner._NavAgentController._Agent.speed * 0.5f)
        {
            _curSlowTime += Time.deltaTime;
        }
        else
        {
            _curSlowTime = 0f;
        }

        if (_curSlowTime >= 2f)
            return true;

        return false;
    }

    protected bool StayCheck()
    {
        return _owner._PositionChecker._IsStay;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bProcess = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.MoveEvent:
                // Any move event, whatever its subtype, ends the chase.
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
                bProcess = true;
                break;
        }

        return bProcess;
    }

    public override void Leave()
    {
        _owner._PositionChecker.CleanCheck();
        _owner._MoveController.Stop();
    }
}
