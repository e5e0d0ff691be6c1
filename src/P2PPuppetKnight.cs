/*
 * Stands in for a knight whose actions come over the network. Every registered state receives one
 * shared P2PPuppetStateHandler rather than the knight itself. Both the manual Actor keys and the
 * AutoPlayer keys map to puppet states, so a state change under either key finds a handler, and
 * several AutoPlayer keys reuse the idle state. TakeDamage stops early for invincible, null or
 * dead cases. Otherwise it counts hero hits toward the combo and forwards the computed damage
 * through NetProxy.ObjectProxy. SetUsingSkill resets the chosen skill before making it current.
 */
using UnityEngine;

public class P2PPuppetKnight : KnightBase
{
    /// <summary>
    /// Created once per knight with no arguments and shared by every state added in
    /// InitStateMachine. It is exposed read-only through StateHandle.
    /// </summary>
    P2PPuppetStateHandler _stateHandle = new P2PPuppetStateHandler();
    public P2PPuppetStateHandler StateHandle
    {
        get { return _stateHandle; }
    }

    public P2PPuppetKnight() : base()
    {
    }

    //------------------------------------------------------------------------------------------
    protected override void SetTypes()
    {
        // Only the Player and Puppet flags are added. These are set before base.SetTypes runs.
        _ExistType |= Constants.ActorExistType.Player;
        _ExistType |= Constants.ActorExistType.Puppet;

        base.SetTypes();
    }

    //------------------------------------------------------------------------------------------
    protected override void SetForceGroup()
    {
        // In PVP, the Player group becomes hostile and the base setup is skipped. Otherwise the
        // base decides. Puppet is added to the own group in both cases.
        if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP )
        {
            _HostileForceGroup = Constants.ForceGroupType.Player;
        }
        else
            base.SetForceGroup();
        _ForceGroup |= Constants.ForceGroupType.Puppet;
    }

    //------------------------------------------------------------------------------------------
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new P2PPuppetPlayerGlobalState(_stateHandle));

        // Each AddState creates a fresh instance, so keys that map to the same state class still
        // hold separate objects.
        _StateMachine.AddState(Constants.ObjectState.ActorIdle                 , new P2PPuppetPlayerIdleState(_stateHandle));                     // ▶ 대기 상태
        _StateMachine.AddState(Constants.ObjectState.ActorRun                  , new P2PPuppetPlayerRunState(_stateHandle));                      // ▶ 이동 액션 상태
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction          , new P2PPuppetPlayerSkillActionState(_stateHandle));              // ▶ 스킬액션 상태
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged              , new P2PPuppetPlayerDamagedState(_stateHandle));                  // ▶ 피격
        _StateMachine.AddState(Constants.ObjectState.ActorDie                  , new P2PPuppetPlayerDieState(_stateHandle));                      // ▶ 사망
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet               , new P2PPuppetPlayerMagnetState(_stateHandle));                   // ▶ 마그넷
        _StateMachine.AddState(Constants.ObjectState.ActorStun                 , new P2PPuppetPlayerStunState(_stateHandle));                     // ▶ 혼절
        _StateMachine.AddState(Constants.ObjectState.ActorStone                , new P2PPuppetPlayerStoneState(_stateHandle));                    // ▶ 석화
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen               , new P2PPuppetPlayerFrozenState(_stateHandle));                   // ▶ 빙결
        _StateMachine.AddState(Constants.ObjectState.ActorSleep                , new P2PPuppetPlayerSleepState(_stateHandle));                    // ▶ 수면
        _StateMachine.AddState(Constants.ObjectState.ActorFear                , new P2PPuppetPlayerFearState(_stateHandle));                     // ▶ 공포
        _StateMachine.AddState(Constants.ObjectState.ActorResurrection         , new P2PPuppetPlayerResurrectionState(_stateHandle));             // ▶ 부활
        _StateMachine.AddState(Constants.ObjectState.ActorWinpose              , new P2PPuppetPlayerWinposeState(_stateHandle));                  // ▶ 승리 포즈
        _StateMachine.AddState(Constants.ObjectState.ActorFuryStart            , new P2PPuppetPlayerFuryStartState(_stateHandle));                // ▶ 광란 시작 상태
        
        //------------------------------------------------------------------------------------------
        _StateMachine.AddState(Constants.ObjectState.ActorAttack                , new P2PPuppetKnightAttackState(_stateHandle));                   // ▶ 공격 상태
        _StateMachine.AddState(Constants.ObjectState.ActorRunAttack             , new P2PPuppetKnightRunAttackState(_stateHandle));                // ▶ 이동중 공격 상태 - 배쉬 공격
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack             , new P2PPuppetKnightKnockBackState(_stateHandle));                // ▶ 넉백
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBackAttack       , new P2PPuppetKnightKnockBackAttackState(_stateHandle));          // ▶ 넉백 공격
        // AI ========
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle             , new P2PPuppetPlayerIdleState(_stateHandle));                     // ▶ 대기
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint   , new AutoBattleP2PPuppetPlayerMoveToWayPointState(_stateHandle)); // ▶ 경로 이동
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack     , new AutoBattleP2PPuppetPlayerMoveToAttackState(_stateHandle));   // ▶ 공격 하러 가는 상태
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget     , new AutoBattleP2PPuppetPlayerMoveToTargetState(_stateHandle));   // ▶ 타겟에게 이동
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction      , new P2PPuppetPlayerSkillActionState(_stateHandle));              // ▶ 스킬액션 상태
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle  , new AutoBattleP2PPuppetPlayerAttackAfterIdleState(_stateHandle));// ▶ 공격 후 대기
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay      , new AutoBattleP2PPuppetPlayerAttackDelayState(_stateHandle));    // ▶ 공격 딜레이
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged          , new P2PPuppetPlayerDamagedState(_stateHandle));                  // ▶ 피격
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDie              , new P2PPuppetPlayerDieState(_stateHandle));                      // ▶ 사망
        // Game end and next-action thinking both fall back to the idle puppet state, as does
        // ActorBossDirection below.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame          , new P2PPuppetPlayerIdleState(_stateHandle));                     // ▶ 게임 종료
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStun             , new P2PPuppetPlayerStunState(_stateHandle));                     // ▶ 혼절
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStone            , new P2PPuppetPlayerStoneState(_stateHandle));                    // ▶ 석화
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerFrozen           , new P2PPuppetPlayerFrozenState(_stateHandle));                   // ▶ 빙결
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSleep            , new P2PPuppetPlayerSleepState(_stateHandle));                    // ▶ 수면
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerFear             , new P2PPuppetPlayerFearState(_stateHandle));                     // ▶ 공포
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink  , new P2PPuppetPlayerIdleState(_stateHandle));                     // ▶ 생각
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection     , new P2PPuppetPlayerResurrectionState(_stateHandle));             // ▶ 부활
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection         , new P2PPuppetPlayerIdleState(_stateHandle));                     // ▶ 보스 등장
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack           , new P2PPuppetKnightAttackState(_stateHandle));                   // ▶ 공격 상태
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback        , new P2PPuppetKnightKnockBackState(_stateHandle));                // ▶ 넉백
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack  , new P2PPuppetKnightKnockBackAttackState(_stateHandle));          // ▶ 넉백 공격

        // Starts in ActorIdle, not AutoPlayerIdle.
        ChangeState(Constants.ObjectState.ActorIdle);
    }

    //------------------------------------------------------------------------------------------
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        // Requires a CapsuleCollider on the same GameObject. As a trigger, it reports overlaps
        // instead of blocking physically.
        GetComponent<CapsuleCollider>().isTrigger = true;
    }

    //------------------------------------------------------------------------------------------
    public override void InitActorParameter()
    {
        base.InitActorParameter();
    }

    //------------------------------------------------------------------------------------------
    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
        // Each of the early exits below skips the damage and the beaten effect alike: invincible,
        // a null event, or either die state.
        if( true == IsInvincible)
            return;

        if (buffEvent == null)
            return;

        if (_StateMachine._CurrentKey == Constants.ObjectState.ActorDie ||
            _StateMachine._CurrentKey == Constants.ObjectState.AutoPlayerDie)
            return;

        // For a buff event that is not a DamageEvent, damage and critical stay 0 and false. Only
        // the beaten effect can run for it.
        DamageEvent damageEvent = buffEvent as DamageEvent;

        float trueDamage = 0.0f;
        bool  isCritical = false;
        if (damageEvent != null)
        {
            CalcResultDamage(damageEvent, out isCritical, out trueDamage);
        }

        if (damageEvent != null)
        {
            // The combo counts only Damage and ProjectileDamage events.
            if (damageEvent._BuffEventType == BuffEventType.Damage || damageEvent._BuffEventType == BuffEventType.ProjectileDamage)
            {
                // A hit counts as the hero's when the hero owns it directly, or when the owner
                // carries the Projectile type flag and its shooter is the hero.
                bool isHeroAttack = false;
                if (damageEvent._Owner.IsHero())
                {
                    isHeroAttack = true;
                }
                else if( 0 < ( damageEvent._Owner._ObjectType & Constants.ObjectType.Projectile ) )
                {
                    Projectile projectile = damageEvent._Owner as Projectile;
                    if( projectile != null && projectile._ShootingOwner.IsHero())
                        isHeroAttack = true;
                }

                // 최초 캐릭터 생성 시점에는 카운팅 되면 안됨.
                if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && isHeroAttack)
                    SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(false);
            }

            // Runs for every DamageEvent, whatever its type, passing the computed damage and
            // critical result.
            NetProxy.ObjectProxy.TakeDamage(trueDamage, isCritical, damageEvent, true);

            // The hit sound plays only for a positive sound key.
            if (0 < _damageSoundPathKey)
            {
                PlayHitSound(_damageSoundPathKey, 1.0f);
            }
        }

        if (effect)
        {
            BeatenEffect(buffEvent, isCritical);
        }
    }

    //------------------------------------------------------------------------------------------
    public override void AddMp(int deltaMp, bool isShowValue = true)
    {
        base.AddMp(deltaMp, isShowValue);
    }

    //------------------------------------------------------------------------------------------
    public override bool SetUsingSkill(int skillCode)
    {
        // Returns false when the knight lacks the skill. Otherwise the skill is reset first and
        // then made current.
        if (!IsExistSkill(skillCode))
            return false;

        _MySkills[skillCode].Reset();
        _CurUsingSkill = _MySkills[skillCode];
        return true;
    }

    //------------------------------------------------------------------------------------------
    public override void RefreshHpBar()
    {
        // Only the health value is refreshed. There is no die state here, and the MP refresh below
        // is empty.
        if (_uiCtnPartyStateBar != null)
            _uiCtnPartyStateBar.RefreshHealth(_CurrentHp, _MaxHp);
    }

    //------------------------------------------------------------------------------------------
    public override void RefreshMpBar()
    {
    }

    //------------------------------------------------------------------------------------------
    public override bool CheckAbleOverlapState()
    {
        // A non-puppet is always allowed. A puppet is refused in direction, die and end-game
        // states of either kind, and in AutoPlayerSkillAction. ActorSkillAction is not in either
        // list, so it returns true.
        if (!IsPuppet())
            return true;

        if (_CurrentStateKey == Constants.ObjectState.ActorDirection ||
            _CurrentStateKey == Constants.ObjectState.ActorDie ||
            _CurrentStateKey == Constants.ObjectState.ActorEndGame)
            return false;

        if (_CurrentStateKey == Constants.ObjectState.AutoPlayerDirection ||
            _CurrentStateKey == Constants.ObjectState.AutoPlayerDie ||
            _CurrentStateKey == Constants.ObjectState.AutoPlayerEndGame ||
            _CurrentStateKey == Constants.ObjectState.AutoPlayerSkillAction)
            return false;

        return true;
    }
}
