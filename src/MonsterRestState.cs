/*
 * Plays a looping rest clip with all movement stopped, counts down a rest time, then switches to
 * ActorNextActionThink.
 */
using UnityEngine;

/// <summary>
/// 몬스터 타입별 이벤트 스테이트가 기본이 되는 클래스
/// </summary>
public class MonsterRestState : BaseMonsterState
{
    protected float _curRestTime = 0f;                          // 쉬는시간 카운터
    protected float _totalRestTime = 3f;                        // 쉬는시간

    public MonsterRestState(MonsterRootBase owner) : base(owner) { }

    public override void SetActionValue(params object[] args)
    {
        // Only positive values replace the 3-second default. The chosen time persists for later
        // entries into this state.
        if (args[0] is float)
            if ((float)args[0] > 0f)
                _totalRestTime = (float)args[0];
    }

    public override void Enter()
    {
        base.Enter();

        _owner._NavAgentController.Stop(false);
        _owner._MoveController.Stop();
        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.rest_001), WrapMode.Loop, false);

        // The counter is refilled from _totalRestTime on every entry, so each rest lasts the full
        // time.
        _curRestTime = _totalRestTime;
    }

    public override void Update()
    {
        base.Update();

        if (_curRestTime > 0f)
            _curRestTime -= Time.deltaTime;

        if (_curRestTime <= 0f)
        {
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
        }
    }

    public override void Leave()
    {
        base.Leave();
        _curRestTime = 0f;
    }
}
