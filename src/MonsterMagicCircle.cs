/*
 * Defines a DefenseObjectBase magic circle whose effect keys come from MonsterMagicCircleEffect in
 * Awake. It registers open, idle, open-wait, close, destroy and start states under a plain global
 * state and enters idle. Spawning sets a height based on scale before the base spawn, and a stage
 * or zone clear sends the circle to the destroy state.
 */
using UnityEngine;

public class MonsterMagicCircle : DefenseObjectBase
{
    public MonsterMagicCircle()
        : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        _EffectPathKey = MonsterMagicCircleEffect.GetEffectPaths();
    }

    public override void InitStateMachine()
    {//초기상태 설정, 다른 상태로 변경해본다.
        StageObjectGlobalStateBase global = new StageObjectGlobalStateBase(this);
        _StateMachine.SetGlobalState(global);

        MagicCircleOpenState open_state = new MagicCircleOpenState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectOpen, open_state);

        MagicCircleIdleState Idle_state = new MagicCircleIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, Idle_state);

        MagicCircleOpenWaitState OpenWait_state = new MagicCircleOpenWaitState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectOpenWait, OpenWait_state);

        MagicCircleCloseState close_state = new MagicCircleCloseState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectClose, close_state);

        MagicCircleDestroyState Destory_state = new MagicCircleDestroyState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, Destory_state);

        MagicCircleStartState Start_State = new MagicCircleStartState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectStart, Start_State);

        // Starts in idle even though a start state is registered.
        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    protected override void _Spawn()
    {
        // Height scales with _Scale, e.g. a scale of 2 gives 0.02, and is set before base._Spawn
        // runs.
        _Height = 0.01f * _Scale;
        base._Spawn();
    }
    

    public override void StageEventAction(Constants.StageEventState type)
    {
        // Any other stage event is ignored.
        if (type == Constants.StageEventState.StageClear || type == Constants.StageEventState.ZoneClear)
        {
            ChangeState(Constants.ObjectState.StageObjectDestroy);
        }
    }
};
