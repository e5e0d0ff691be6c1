/*
 * Stands in for the remote opponent archer in a P2P session. Its states share a
 * P2PPuppetStateHandler and run no local AI. It is flagged Player and Puppet and treats Player as
 * hostile in PVP. It registers puppet states under both Actor and AutoPlayer keys, so either key
 * family resolves. Damage is resolved locally, counted toward the combo when the hero dealt it,
 * and reported through NetProxy.ObjectProxy. CheckAbleOverlapState blocks overlapping states
 * during direction, death, end-game and auto skill states.
 */
using UnityEngine;

// m16-9-2. (PVP P2P 세션용 상대편 아처 퍼팻)
public class P2PPuppetArcher : ArcherBase
{
    #region field declaration

    /// <summary>
    /// One handler, created with the actor, is shared by every state object registered below; the
    /// states receive it instead of the actor.
    /// </summary>
    private P2PPuppetStateHandler _stateHandle = new P2PPuppetStateHandler();

    #endregion

    #region property

    /// <summary>
    /// Read-only access to the shared handler; the instance itself is fixed at field
    /// initialisation.
    /// </summary>
    public P2PPuppetStateHandler StateHandle { get { return _stateHandle; } }

    #endregion

    #region abstract & virtual & override

    // 생성자
    public P2PPuppetArcher()
        : base()
    {
    }

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Player;
        _ExistType |= Constants.ActorExistType.Puppet;

        base.SetTypes();
    }

    protected override void SetForceGroup()
    {
        // In PVP the base group setup is skipped and Player becomes hostile; other play types use
        // the base rules. Puppet is added to _ForceGroup in both cases.
        if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
        {
            _HostileForceGroup = Constants.ForceGroupType.Player;
        }
        else
        {    
            base.SetForceGroup();
        }

        _ForceGroup |= Constants.ForceGroupType.Puppet;   // 피아식별 처리. (Puppet은 몬스터랑 같은 피아식별)
    }

    public override void InitStateMachine()
    {
        // Every state is built from _stateHandle rather than this actor, so they all read and
        // write through the same handler.
        _StateMachine.SetGlobalState(new P2PPuppetPlayerGlobalState(_stateHandle));

        _StateMachine.AddState(Constants.ObjectState.ActorIdle, new P2PPuppetPlayerIdleState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorRun, new P2PPuppetPlayerRunState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, new P2PPuppetPlayerSkillActionState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, new P2PPuppetPlayerDamagedState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorDie, new P2PPuppetPlayerDieState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, new P2PPuppetPlayerMagnetState(_stateHandle));

        _StateMachine.AddState(Constants.ObjectState.ActorStun, new P2PPuppetPlayerStunState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorStone, new P2PPuppetPlayerStoneState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, new P2PPuppetPlayerFrozenState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, new P2PPuppetPlayerSleepState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorFear, new P2PPuppetPlayerFearState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorResurrection, new P2PPuppetPlayerResurrectionState(_stateHandle));

        _StateMachine.AddState(Constants.ObjectState.ActorWinpose, new P2PPuppetPlayerWinposeState(_stateHandle));

		// Fury start is registered only under the Actor key; there is no AutoPlayer counterpart.
		_StateMachine.AddState(Constants.ObjectState.ActorFuryStart, new P2PPuppetPlayerFuryStartState(_stateHandle));

        _StateMachine.AddState(Constants.ObjectState.ActorRunAttack, new P2PPuppetArcherRunAttackState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorAttack, new P2PPuppetArcherAttackState(_stateHandle));

        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new P2PPuppetArcherKnockBackState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBackAttack, new P2PPuppetArcherKnockBackAttackState(_stateHandle));

        // Several AutoPlayer keys reuse the plain puppet idle state: idle, end game and
        // next-action think. ActorBossDirection does too, so entering any of them just idles.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle, new P2PPuppetPlayerIdleState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattleP2PPuppetPlayerMoveToWayPointState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack, new AutoBattleP2PPuppetPlayerMoveToAttackState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget, new AutoBattleP2PPuppetPlayerMoveToTargetState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction, new P2PPuppetPlayerSkillActionState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleP2PPuppetPlayerAttackAfterIdleState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay, new AutoBattleP2PPuppetPlayerAttackDelayState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged, new P2PPuppetPlayerDamagedState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new P2PPuppetPlayerDieState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new P2PPuppetPlayerIdleState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new P2PPuppetPlayerStunState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStone, new P2PPuppetPlayerStoneState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerFrozen, new P2PPuppetPlayerFrozenState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSleep, new P2PPuppetPlayerSleepState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerFear, new P2PPuppetPlayerFearState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new P2PPuppetPlayerIdleState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new P2PPuppetPlayerResurrectionState(_stateHandle));

        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, new P2PPuppetPlayerIdleState(_stateHandle));

        // Attack and knock-back AutoPlayer keys use the same archer puppet classes as their Actor
        // keys, each as a new instance.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack, new P2PPuppetArcherAttackState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback, new P2PPuppetArcherKnockBackState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack, new P2PPuppetArcherKnockBackAttackState(_stateHandle));

        // Starts in ActorIdle once every key is registered.
        ChangeState(Constants.ObjectState.ActorIdle);
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Same agent and collider treatment as the async PVP archer: no avoidance and a trigger
        // capsule.
        _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        GetComponent<CapsuleCollider>().isTrigger = true;
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
    }

    /// <summary>
    /// Skips the hit when invincible, given a null event, or already in ActorDie or AutoPlayerDie.
    /// Otherwise CalcResultDamage resolves a DamageEvent and the result goes to the object proxy,
    /// followed by the hit sound. The beaten effect plays when effect is true.
    /// </summary>
    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
        // 무적? 
        if (IsInvincible)
        {
            return;
        }

        // 피격정보 체크 ..
        if (buffEvent == null)
        {
            return;
        }

        // 이미 죽은 녀석이면 무시..
        if (_StateMachine._CurrentKey == Constants.ObjectState.ActorDie ||
            _StateMachine._CurrentKey == Constants.ObjectState.AutoPlayerDie)
        {
            return;
        }

        // Non-damage buff events cast to null; they skip damage, combo and sound but can still
        // play the beaten effect with no critical.
        DamageEvent damageEvt = buffEvent as DamageEvent;

        float resultDamageValue = 0.0f;
        bool isCritical = false;

        if (damageEvt != null)
        {
            CalcResultDamage(damageEvt, out isCritical, out resultDamageValue);
        }

        if (damageEvt != null)
        {
            // Combo counting applies only to direct and projectile damage; other DamageEvent types
            // still go to the proxy below.
            if (damageEvt._BuffEventType == BuffEventType.Damage ||
                damageEvt._BuffEventType == BuffEventType.ProjectileDamage)
            {
                // player의 데미지 인지 체크 .(오브젝트 매니저에서 초기화 처리중)
                bool isPlayerDamage = false;
                // Counts as hero damage when the hero is the owner, or when the owner is a
                // projectile whose _ShootingOwner is the hero. A projectile-typed owner that fails
                // the cast counts as not the hero.
                if (damageEvt._Owner.IsHero())
                {
                    isPlayerDamage = true;
                }
                else if ((damageEvt._Owner._ObjectType & Constants.ObjectType.Projectile) != Constants.ObjectType.Undefined)
                {
                    Projectile prj = damageEvt._Owner as Projectile;
                    if (prj != null)
                    {
                        if (prj._ShootingOwner.IsHero())
                        {
                            isPlayerDamage = true;
                        }
                    }
                }

                // 리스폰 애니메이션 도중엔 카운트 되지 않도록
                if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != this.GetType() && isPlayerDamage)
                {
                    // The guard compares the creation manager's caching type with this runtime
                    // type, so a subclass instance would not match it.
                    SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(false);
                }
            }

            // The resolved value and critical flag go to the object proxy; HP is not changed in
            // this method.
            NetProxy.ObjectProxy.TakeDamage(resultDamageValue, isCritical, damageEvt);

            // A sound key of 0 or less plays no hit sound.
            if (0 < _damageSoundPathKey)
            {
                PlayHitSound(_damageSoundPathKey, 1.0f);
            }
        }

        // 이펙트 재생
        if (effect)
        {
            // Runs for any event that passed the guards, whether or not it was damage.
            BeatenEffect(buffEvent, isCritical);
        }
    }

    public override void AddMp(int deltaMp, bool isShowValue = true)
    {
        base.AddMp(deltaMp, isShowValue);
    }

    /// <summary>
    /// Returns false for a code the actor does not have. Otherwise it resets that skill and makes
    /// it current, so choosing the same skill again resets it each time.
    /// </summary>
    public override bool SetUsingSkill(int skillCode)
    {
        if (IsExistSkill(skillCode) == false)
        {
            return false;
        }

        _MySkills[skillCode].Reset();
        _CurUsingSkill = _MySkills[skillCode];

        return true;
    }

    public override void RefreshHpBar()
    {
        // Updates health only; unlike FakePartyArcher, no Die state is pushed to the bar.
        if (_uiCtnPartyStateBar != null)
        {
            _uiCtnPartyStateBar.RefreshHealth(_CurrentHp, _MaxHp);
        }
    }

    public override void ChangeState(Constants.ObjectState stateType, bool isProxyState = true, params object[] args)
    {
        // Passes straight to the base; isProxyState defaults to true.
        base.ChangeState(stateType, isProxyState, args);
    }

    public override void RefreshMpBar()
    {
        // MP refresh does nothing for this puppet.
        return;
    }

	public override bool CheckAbleOverlapState()
	{
		// When IsPuppet is false, overlap is always allowed.
		if(!IsPuppet())
		{
			return true;
		}
		
		// Puppets refuse overlap during direction, death and end game under either key family, and
		// also during AutoPlayerSkillAction; ActorSkillAction still allows it.
		if(_CurrentStateKey == Constants.ObjectState.ActorDirection ||
           _CurrentStateKey == Constants.ObjectState.ActorDie ||
           _CurrentStateKey == Constants.ObjectState.ActorEndGame)
        {
            return false;
        }		
		else if(_CurrentStateKey == Constants.ObjectState.AutoPlayerDirection ||
                _CurrentStateKey == Constants.ObjectState.AutoPlayerDie ||
                _CurrentStateKey == Constants.ObjectState.AutoPlayerEndGame ||
                _CurrentStateKey == Constants.ObjectState.AutoPlayerSkillAction)
        {
            return false;
        }

        return true;
	}
    #endregion
}
