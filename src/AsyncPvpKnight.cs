/*
 * Sets up a knight for asynchronous PvP that is driven by automatic-battle states rather than
 * input. It is flagged as AI, Puppet and Player, treats the Player force group as hostile, and
 * adds Puppet to its own group. It gets a small vision buff, a nav agent with obstacle avoidance
 * off and a trigger collider. InitStateMachine registers the auto-battle knight states and starts
 * in AutoPlayerIdle. HP and MP refreshes both redraw the async hero container on the
 * AsyncPvpManager HUD.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------------
public class AsyncPvpKnight : KnightBase
{
    //-----------------------------------------------------------------------------------------------
    public AsyncPvpKnight() : base()
    {
    }

    //-----------------------------------------------------------------------------------------------
    protected override void SetForceGroup()
    {
        // The hostile group is replaced outright, while Puppet is OR-ed into the existing
        // own-group flags. The base SetForceGroup is not called here.
        _HostileForceGroup      = Constants.ForceGroupType.Player;
        _ForceGroup             |= Constants.ForceGroupType.Puppet;
    }

    //-----------------------------------------------------------------------------------------------
    protected override void SetTypes()
    {
        // The flags are added before base.SetTypes runs, so the base sees them already set.
        _ExistType              |= Constants.ActorExistType.AI;
        _ExistType              |= Constants.ActorExistType.Puppet;
        _ExistType              |= Constants.ActorExistType.Player;

        base.SetTypes();
    }

    //------------------------------------------------------------------------------------------
    public override void InitActorParameter()
    {
        base.InitActorParameter();
        // Adds 0.1 to the vision buff after the base parameters have been initialised.
        AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
    }

    //------------------------------------------------------------------------------------------
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

        // With avoidance off, the agent does not steer around other agents.
        _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        // Requires a CapsuleCollider on the same GameObject. As a trigger, it reports overlaps
        // instead of blocking physically.
        GetComponent<CapsuleCollider>().isTrigger = true;
    }

    //------------------------------------------------------------------------------------------
    public override void InitStateMachine()
    {
        // The global state is set before any keyed state is registered.
        _StateMachine.SetGlobalState(new AutoBattleKnightGlobalState(this));

        _StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle                 , new AutoBattleKnightIdleState(this));                     // ▶ 대기
        // Waypoint movement reuses the remote-player distance-based state rather than a
        // knight-specific one.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint       , new AutoBattleRemotePlayerMoveToWayPointDistanceState(this));         // ▶ 경로 이동        
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack         , new AutoBattleKnightMoveToAttackState(this));             // ▶ 공격 하러 가는 상태
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget         , new AutoBattleKnightMoveToTargetState(this));             // ▶ 타겟에게 이동
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDetour               , new AutoBattlePlayerDetourState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction          , new AutoBattleKnightSkillActionState(this));              // ▶ 스킬액션 상태
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack               , new AutoBattleKnightAttackState(this));                   // ▶ 공격 상태
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle      , new AutoBattleKnightAttackAfterIdleState(this));          // ▶ 공격 후 대기
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay          , new AutoBattleKnightAttackDelayState(this));              // ▶ 공격 딜레이
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged              , new AutoBattleKnightDamagedState(this));                  // ▶ 피격
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback            , new AutoBattleKnightKnockBackState(this));                // ▶ 넉백
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack      , new AutoBattleKnightKnockBackAttackState(this));          // ▶ 넉백 공격
        // Death uses the async-PvP hero die state rather than an auto-battle knight state.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDie                  , new AsyncPvpHeroDieState(this));                          // ▶ 사망
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame              , new AutoBattleKnightEndGameState(this));                  // ▶ 게임 종료
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink      , new AutoBattlePlayerNextActionThinkState(this));           // ▶ 생각
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerWait                 , new AutoBattleRemotePlayerWaitState(this));               // ▶ 라운드 종료 대기
        _StateMachine.AddState(Constants.ObjectState.ActorWinpose                   , new AutoBattlePlayerWinposeState(this));                  // ▶ 승리 포즈
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection         , new AutoBattlePlayerResurrectionState(this));             // ▶ 부활
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStun                 , new AutoBattlePlayerStunState(this));                     // ▶ 혼절
        
        // Must run after every AddState, because the AutoPlayerIdle key has to be registered
        // already.
        ChangeState(Constants.ObjectState.AutoPlayerIdle);
    }

    //-----------------------------------------------------------------------------------------------
    public override void RefreshHpBar()
    {
        // HP and MP both refresh the whole async hero HUD container, not a single bar.
        SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero);
    }

    //-----------------------------------------------------------------------------------------------
    public override void RefreshMpBar()
    {
        SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero);
    }
}
