/*
 * Mirrors a remote player's Hammerlin on this client. It flags itself as player and puppet and
 * picks its hostile group by play type. Both the manual actor states and the auto-battle states
 * are mapped onto puppet state classes that all share one P2PPuppetStateHandler, which skills
 * reach through StateHandle. Incoming damage is calculated locally, counted toward the local combo
 * when the local hero caused it, and forwarded through NetProxy.ObjectProxy.TakeDamage. HP updates
 * the party bar, MP refresh does nothing, and the actor starts in ActorIdle.
 */
using UnityEngine;

public class P2PPuppetHammerlin : HammerlinBase
{
    /// <summary>
    /// Created once with the actor and passed to every state below, so all states and the
    /// StateHandle getter work on the same instance.
    /// </summary>
    private P2PPuppetStateHandler _stateHandle = new P2PPuppetStateHandler();


    public P2PPuppetStateHandler StateHandle
    {
        get { return _stateHandle; }
    }


    public P2PPuppetHammerlin()
	{
	}
	




	
	
	
	protected override void SetTypes()
	{
		// No AI flag is set, unlike the auto-battle Hammerlin variants.
		_ExistType |= Constants.ActorExistType.Player;
		_ExistType |= Constants.ActorExistType.Puppet;

		
		base.SetTypes();
	}


	protected override void SetForceGroup()
	{
		// In PVP the base is skipped and players become hostile; otherwise base decides the
		// groups. The puppet bit is added in both cases.
		if( SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP )
		{
			// PvP 에서의 Local Player 의 적은 Player, Puppet Player 입니다.
			_HostileForceGroup = Constants.ForceGroupType.Player;
		}
		else
		{
			base.SetForceGroup();
		}
		
		_ForceGroup |= Constants.ForceGroupType.Puppet;
	}






	public override void InitStateMachine()
	{
        #region proxy_puppet_processes

		_StateMachine.SetGlobalState(		new P2PPuppetPlayerGlobalState( _stateHandle ) );

        //Normal Processes.
        _StateMachine.AddState(Constants.ObjectState.ActorIdle,				new P2PPuppetPlayerIdleState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorRun,				new P2PPuppetPlayerRunState(_stateHandle));
		_StateMachine.AddState(		Constants.ObjectState.ActorSkillAction,			new P2PPuppetPlayerSkillActionState(_stateHandle) );


        _StateMachine.AddState(Constants.ObjectState.ActorDamaged,			new P2PPuppetPlayerDamagedState(_stateHandle));
		_StateMachine.AddState(Constants.ObjectState.ActorDie,				new P2PPuppetPlayerDieState(_stateHandle));

        _StateMachine.AddState(Constants.ObjectState.ActorMagnet,			new P2PPuppetPlayerMagnetState(_stateHandle));
		_StateMachine.AddState(		Constants.ObjectState.ActorStun,				new P2PPuppetPlayerStunState(_stateHandle) );
		_StateMachine.AddState(		Constants.ObjectState.ActorStone,				new P2PPuppetPlayerStoneState(_stateHandle));
		_StateMachine.AddState(		Constants.ObjectState.ActorFrozen,				new P2PPuppetPlayerFrozenState(_stateHandle) );
		_StateMachine.AddState(		Constants.ObjectState.ActorSleep,				new P2PPuppetPlayerSleepState(_stateHandle) );
		_StateMachine.AddState(		Constants.ObjectState.ActorFear,				new P2PPuppetPlayerFearState(_stateHandle) );

        _StateMachine.AddState(Constants.ObjectState.ActorResurrection,		new P2PPuppetPlayerResurrectionState(_stateHandle));

        _StateMachine.AddState(Constants.ObjectState.ActorWinpose,			new P2PPuppetPlayerWinposeState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.ActorFuryStart,		new P2PPuppetPlayerFuryStartState(_stateHandle));


        _StateMachine.AddState(Constants.ObjectState.ActorRunAttack,		new P2PPuppetHammerlinRunAttackState(_stateHandle));

        _StateMachine.AddState(Constants.ObjectState.ActorAttack,			new P2PPuppetHammerlinAttackState(_stateHandle));
		_StateMachine.AddState(		Constants.ObjectState.ActorKnockBack,			new P2PPuppetHammerlinKnockBackState(_stateHandle));

        // 넉백공격
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBackAttack, new P2PPuppetHammerlinKnockBackAttackState(_stateHandle));




        //AI Clients.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle,			new P2PPuppetPlayerIdleState(_stateHandle));
        // Auto-battle movement keys map to their own P2P puppet move states, while skill action,
        // damage, die and crowd-control keys reuse the same classes as the manual keys.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattleP2PPuppetPlayerMoveToWayPointState(_stateHandle));
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerMoveToAttack,		new AutoBattleP2PPuppetPlayerMoveToAttackState(_stateHandle) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerMoveToTarget,		new AutoBattleP2PPuppetPlayerMoveToTargetState(_stateHandle) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerSkillAction,		new P2PPuppetPlayerSkillActionState(_stateHandle) );
		_StateMachine.AddState( Constants.ObjectState.AutoPlayerAttackAfterIdle,	new AutoBattleP2PPuppetPlayerAttackAfterIdleState(_stateHandle) );
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerAttackDelay,		new AutoBattleP2PPuppetPlayerAttackDelayState(_stateHandle) );
        
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerDamaged,			new P2PPuppetPlayerDamagedState(_stateHandle) );
		_StateMachine.AddState(     Constants.ObjectState.AutoPlayerDie,				new P2PPuppetPlayerDieState(_stateHandle) );
		
        // End game, next-action think and boss direction all reuse the idle class, so entering
        // them behaves like idle on this puppet.
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerEndGame,			new P2PPuppetPlayerIdleState(_stateHandle) );
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerStun,				new P2PPuppetPlayerStunState(_stateHandle) );
		_StateMachine.AddState(     Constants.ObjectState.AutoPlayerStone,				new P2PPuppetPlayerStoneState(_stateHandle) );
		_StateMachine.AddState(     Constants.ObjectState.AutoPlayerFrozen,				new P2PPuppetPlayerFrozenState(_stateHandle) );
		_StateMachine.AddState(     Constants.ObjectState.AutoPlayerSleep,				new P2PPuppetPlayerSleepState(_stateHandle) );
		_StateMachine.AddState(     Constants.ObjectState.AutoPlayerFear,				new P2PPuppetPlayerFearState(_stateHandle) );
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerNextActionThink,new P2PPuppetPlayerIdleState(_stateHandle) );
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerResurrection,       new P2PPuppetPlayerResurrectionState(_stateHandle));

        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection,		new P2PPuppetPlayerIdleState(_stateHandle));


        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack,		new P2PPuppetHammerlinAttackState(_stateHandle));
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerKnockback,		new P2PPuppetHammerlinKnockBackState(_stateHandle));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack, new P2PPuppetHammerlinKnockBackAttackState(_stateHandle));


        #endregion

        // Starts in ActorIdle rather than AutoPlayerIdle, though both keys map to the idle class.
        ChangeState(Constants.ObjectState.ActorIdle);
	}

	protected override void InitNavMeshAgent()
	{
		// After base setup the agent is pushed without avoidance and the capsule collider becomes
		// a trigger.
		base.InitNavMeshAgent();
		
		//장애물 없이 밀려나감
		_NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
		
		//Collider.isTrigger - NavMeshAgent와 캐릭터 Any컬라이더 충돌 무시 처리(OnCollisionEnter처리가 되지 않도록)
		base.GetComponent<CapsuleCollider>().isTrigger = true;
	}

    //공통행동
    
	public override void InitActorParameter()
	{
		base.InitActorParameter();
	}





	public override void TakeDamage( BuffEvent buffEvent, bool effect = true )
    {
        // The guards run in order: invincible, missing event, then already dead; any of them drops
        // the hit with no sound or effect.
        if (IsInvincible)
        {
            return;
        }

        // 스킬 정보 없으면 리턴.
        if (buffEvent == null)
        {
            return;
        }

        // 패킷 순서가 꼬였을 때를 방어하는 코드
        if ((_StateMachine._CurrentKey == Constants.ObjectState.ActorDie) ||
            (_StateMachine._CurrentKey == Constants.ObjectState.AutoPlayerDie))
        {
            // Both the manual and the auto death keys are checked, since either state family may
            // be current.
            return;
        }




        //----------------------------------------
        // Takedamage
        //----------------------------------------

        DamageEvent dmgEvt = buffEvent as DamageEvent;

        // These stay at zero and false when the event is not a DamageEvent, so a plain buff event
        // only reaches the beaten effect below, shown as non-critical.
        float myDamageAmount = 0f;
        bool myIsCriticalAttack = false;
        if (dmgEvt != null)
        {
            CalcResultDamage(dmgEvt, out myIsCriticalAttack, out myDamageAmount);
        }


        if( dmgEvt != null )
        {
            // Only direct and projectile damage can add to the combo; other damage event types are
            // still forwarded below.
            if (dmgEvt._BuffEventType == BuffEventType.Damage || dmgEvt._BuffEventType == BuffEventType.ProjectileDamage)
            {
                bool isMineAttack = false;
                if (dmgEvt._Owner.IsHero())
                {
                    isMineAttack = true;
                }
                // For projectiles the shooter is checked, so a projectile fired by the hero counts
                // as the hero's hit.
                if ((dmgEvt._Owner._ObjectType & Constants.ObjectType.Projectile) != 0)
                {
                    Projectile projectile = dmgEvt._Owner as Projectile;
                    if (projectile != null && projectile._ShootingOwner.IsHero())
                    {
                        isMineAttack = true;
                    }
                }


                // The combo is added only when AsyncCreateManager's caching type differs from this
                // actor's runtime type.
                if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() &&
                    isMineAttack)
                {
                    SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(false);
                }
            }

            // Every DamageEvent, whatever its type, is passed to the network proxy with the
            // locally computed amount and critical flag.
            NetProxy.ObjectProxy.TakeDamage(myDamageAmount, myIsCriticalAttack, dmgEvt, true);


            // A sound key of zero or less means no hit sound.
            if (0 < _damageSoundPathKey)
            {
                PlayHitSound(_damageSoundPathKey, 1.0f);
            }
        }


        //----------------------------------------
        // 3. Effect
        //----------------------------------------
        if (effect)
        {
            // Runs for any non-null buff event that passed the guards, whether it is damage or
            // not.
            BeatenEffect(buffEvent, myIsCriticalAttack);
        }
	}


	///---------------------------------------------------------------
	/// 현재 Mp 수치 조정 (상승, 하락)
	///---------------------------------------------------------------
	public override void AddMp( int deltaMp, bool isShowValue= true )
	{
		base.AddMp( deltaMp, isShowValue );
	}

	public override void RefreshHpBar()
	{
		// Only health is refreshed; unlike the fake party member, no die state is set on the bar.
		if( _uiCtnPartyStateBar != null )
		{
			_uiCtnPartyStateBar.RefreshHealth( _CurrentHp, _MaxHp );
		}
    }








	///---------------------------------------------------------------
	/// 상태 변경
	///---------------------------------------------------------------
	public override void ChangeState(Constants.ObjectState stateType, bool isProxyState = true, params object[] args)
	{
		base.ChangeState( stateType, isProxyState, args );
	}
    
	/// <summary>
	/// Left empty, so MP changes never update a bar for this puppet.
	/// </summary>
	public override void RefreshMpBar()
	{
	}


	public override bool CheckAbleOverlapState()
	{
		// Non-puppet actors may always overlap states.
		if( !IsPuppet() ) 
		{
			return true;
		}

		if(_CurrentStateKey == Constants.ObjectState.ActorDirection ||
		   _CurrentStateKey == Constants.ObjectState.ActorDie ||
		   _CurrentStateKey == Constants.ObjectState.ActorEndGame ) 
		{
			return false;
		}

		// For a puppet, direction, death and end game in either state family block overlap, and so
		// does auto skill action. Manual ActorSkillAction is not in the list, so a puppet in
		// ActorSkillAction returns true.
		if(_CurrentStateKey == Constants.ObjectState.AutoPlayerDirection ||
		   _CurrentStateKey == Constants.ObjectState.AutoPlayerDie ||
		   _CurrentStateKey == Constants.ObjectState.AutoPlayerEndGame ||
		   _CurrentStateKey == Constants.ObjectState.AutoPlayerSkillAction)
		{
			return false;
		}

		return true;
	}
	
	public override bool SetUsingSkill(int skillCode)
	{
		// An unknown code leaves the current skill unchanged and returns false.
		if(!IsExistSkill(skillCode))
		{
			return false;
		}
		
		// The skill object is looked up by code in _MySkills, reset, then made current, so the
		// same instance is reused each time that code is chosen.
		_MySkills[skillCode].Reset();
		_CurUsingSkill = _MySkills[skillCode];
		return true;
	}
}
