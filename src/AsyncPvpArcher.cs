/*
 * Builds the opposing archer for asynchronous PVP, run entirely by the auto-battle states. It
 * treats Player as hostile, adds Puppet to its own force group, and is flagged AI, Puppet and
 * Player. Navigation has obstacle avoidance turned off and the capsule collider made a trigger.
 * InitStateMachine registers the AutoPlayer states with its own die state and starts in
 * AutoPlayerIdle. HP and MP refreshes both go to the async PVP HUD's AsyncHero container.
 */
using UnityEngine;

// PVP Async 용 아처. (비동기 PVP 상대편 아처를 대체하기 위해 만들어진 클래스)
public class AsyncPvpArcher : ArcherBase
{
    #region abstract & virtual & override

    // 생성자
    public AsyncPvpArcher()
        : base()
    {
    }

    protected override void SetForceGroup()
    {
        // The base SetForceGroup is not called, so hostility is set straight to Player;
        // _ForceGroup keeps its existing bits plus Puppet.
        _HostileForceGroup = Constants.ForceGroupType.Player;
        _ForceGroup |= Constants.ForceGroupType.Puppet;
    }

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.AI;
        _ExistType |= Constants.ActorExistType.Puppet;
        _ExistType |= Constants.ActorExistType.Player;

        base.SetTypes();
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

        // Avoidance runs after the base agent setup so it overrides whatever the base chose; a
        // trigger collider reports overlaps without physical collision response.
        _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        GetComponent<CapsuleCollider>().isTrigger = true;
    }

    public override void InitStateMachine()
    {
        // The global state and most keyed states are the auto-battle archer classes. Waypoint and
        // wait use remote-player variants, and death uses AsyncPvpHeroDieState.
        _StateMachine.SetGlobalState(new AutoBattleArcherGlobalState(this));

        _StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle, new AutoBattleArcherIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack, new AutoBattleArcherMoveToAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget, new AutoBattleArcherMoveToTargetState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDetour, new AutoBattlePlayerDetourState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction, new AutoBattleArcherSkillActionState(this));

        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack, new AutoBattleArcherAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleArcherAttackAfterIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay, new AutoBattleArcherAttackDelayState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged, new AutoBattleArcherDamagedState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback, new AutoBattleArcherKnockBackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack, new AutoBattleArcherKnockBackAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new AsyncPvpHeroDieState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattleArcherEndGameState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattleRemotePlayerMoveToWayPointDistanceState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerWait, new AutoBattleRemotePlayerWaitState(this));

        // ActorWinpose is the one Actor-family key registered; all others are AutoPlayer keys.
        _StateMachine.AddState(Constants.ObjectState.ActorWinpose, new AutoBattlePlayerWinposeState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));

        // AI에 의해 움직이는 녀석이므로 AI 시작
        ChangeState(Constants.ObjectState.AutoPlayerIdle);
    }

    public override void RefreshHpBar()
    {
        // HP and MP refreshes make the same call, redrawing the AsyncHero container.
        SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero);
    }
    public override void RefreshMpBar()
    {
        SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero);
    }

    #endregion
}
