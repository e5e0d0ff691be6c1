/*
 * Sets up a knight for an AI party member that is driven by the same automatic-battle states as
 * other auto knights. It is flagged as AI, Puppet and Player, keeps the base force groups, and
 * adds Puppet to its own group. It gets a 0.1 vision buff and a nav agent without obstacle
 * avoidance. InitStateMachine registers the auto-battle knight states, uses the fake-party die
 * state, and starts in AutoPlayerIdle. HP refresh updates the party state bar and marks the member
 * dead at zero HP or below.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------------
public class FakePartyKnight : KnightBase
{
    //-----------------------------------------------------------------------------------------------
    public FakePartyKnight() : base()
    {
    }

    //-----------------------------------------------------------------------------------------------
    protected override void SetTypes()
    {
        // The flags are added before base.SetTypes runs, so the base sees them already set.
        _ExistType |= Constants.ActorExistType.AI;
        _ExistType |= Constants.ActorExistType.Puppet;
        _ExistType |= Constants.ActorExistType.Player;

        base.SetTypes();
    }

    //------------------------------------------------------------------------------------------
    protected override void SetForceGroup()
    {
        // The base groups are set first, and Puppet is then OR-ed into the own group.
        base.SetForceGroup();
        _ForceGroup |= Constants.ForceGroupType.Puppet;
    }

    //------------------------------------------------------------------------------------------
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Turns off avoidance, so the agent does not steer around other agents. The collider is
        // left as it is here.
        _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
    }

    //------------------------------------------------------------------------------------------
    public override void InitStateMachine()
    {
        // The global state is set before any keyed state is registered.
        _StateMachine.SetGlobalState(new AutoBattleKnightGlobalState(this));

        _StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle                 , new AutoBattleKnightIdleState(this));                     // ▶ 대기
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
        // Death is handled by the fake-party hero die state.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDie                  , new FakePartyHeroDieState(this));                         // ▶ 사망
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

    //------------------------------------------------------------------------------------------
    public override void InitActorParameter()
    {
        base.InitActorParameter();
        // Adds 0.1 to the vision buff after the base parameters have been initialised.
        AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
    }

    //------------------------------------------------------------------------------------------
    public override void RefreshHpBar()
    {
        // Does nothing when no party state bar is attached. For example, 0 HP shows Die, while 0.5
        // HP shows Normal. MP refresh is not overridden here.
        if(_uiCtnPartyStateBar != null )
        {
            _uiCtnPartyStateBar.RefreshHealth(_CurrentHp, _MaxHp);
            _uiCtnPartyStateBar.SetUserState(_CurrentHp <= 0.0f ? UICtnPartyStateBar.PartyUserState.Die : UICtnPartyStateBar.PartyUserState.Normal);
        }
    }
}
