/*
 * Runs a wizard actor that mirrors another player. It flags itself as both player and puppet,
 * treats players as hostile in PVP, and builds a state machine in which every state shares one
 * P2PPuppetStateHandler. TakeDamage computes the damage locally, may add to the combo, and passes
 * the result to NetProxy.ObjectProxy.TakeDamage. The HP display is refreshed only through the
 * party state bar.
 */
using UnityEngine;

using Constants;
/**
 * <pre>
 *		    [^   P2PPuppetWizard 클래스   ^]
 *		설   명 :	P2PObject중 Wizard 캐릭터의 Object를 관리하는 Class
 * </pre>
 */

public class P2PPuppetWizard : WizardBase
{
	/// <summary>
	/// InitStateMachine passes this one handler to every state it creates, so all states share
	/// whatever the handler holds. StateHandle exposes the same instance.
	/// </summary>
	private P2PPuppetStateHandler _stateHandle = new P2PPuppetStateHandler();

	public P2PPuppetStateHandler StateHandle
	{
		get{ return _stateHandle;}
	}

	public P2PPuppetWizard()
	{
		
	}

	/// <summary>
	/// The Player and Puppet flags are OR-ed into _ExistType, so flags that are already set stay
	/// set. base.SetTypes then runs with both flags present.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Player;
		_ExistType |= ActorExistType.Puppet;

		base.SetTypes();
	}
	/// <summary>
	/// In PVP, _HostileForceGroup is set to Player and base.SetForceGroup is skipped. In other play
	/// types the base decides the groups. In both cases Puppet is OR-ed into _ForceGroup
	/// afterwards.
	/// </summary>
	protected override void SetForceGroup()
	{
		if (GameInfo.Instance._FieldPlayType == FieldPlayType.PVP)
		{
			_HostileForceGroup = ForceGroupType.Player;
		}
		else
		{
			base.SetForceGroup();
		}
		_ForceGroup |= ForceGroupType.Puppet;
	}

	public override void InitStateMachine()
	{
		// Every state below gets a new instance. Keys that share a class, such as AutoPlayerIdle,
		// AutoPlayerEndGame, AutoPlayerNextActionThink and ActorBossDirection (all
		// P2PPuppetPlayerIdleState), therefore keep separate state objects.
		_StateMachine.SetGlobalState(new P2PPuppetPlayerGlobalState(_stateHandle));

		// 기본상태 (대기)
		_StateMachine.AddState(ObjectState.ActorIdle,		new P2PPuppetPlayerIdleState(_stateHandle));
		_StateMachine.AddState(ObjectState.ActorRun,		new P2PPuppetPlayerRunState(_stateHandle));
		_StateMachine.AddState(ObjectState.ActorSkillAction,new P2PPuppetPlayerSkillActionState(_stateHandle));

       
        _StateMachine.AddState(ObjectState.ActorDamaged,	new P2PPuppetPlayerDamagedState(_stateHandle));
       

        _StateMachine.AddState(ObjectState.ActorDie, new P2PPuppetPlayerDieState(_stateHandle));
        _StateMachine.AddState(ObjectState.ActorMagnet, new P2PPuppetPlayerMagnetState(_stateHandle));
        _StateMachine.AddState(ObjectState.ActorStun, new P2PPuppetPlayerStunState(_stateHandle));
        _StateMachine.AddState(ObjectState.ActorStone, new P2PPuppetPlayerStoneState(_stateHandle));
        _StateMachine.AddState(ObjectState.ActorFrozen, new P2PPuppetPlayerFrozenState(_stateHandle));
        _StateMachine.AddState(ObjectState.ActorSleep, new P2PPuppetPlayerSleepState(_stateHandle));
        _StateMachine.AddState(ObjectState.ActorFear, new P2PPuppetPlayerFearState(_stateHandle));

        _StateMachine.AddState(ObjectState.ActorResurrection, new P2PPuppetPlayerResurrectionState(_stateHandle));

        _StateMachine.AddState(ObjectState.ActorWinpose, new P2PPuppetPlayerWinposeState(_stateHandle));

        _StateMachine.AddState(ObjectState.ActorFuryStart, new P2PPuppetPlayerFuryStartState(_stateHandle));


        // Attack, run-attack and knockback use wizard-specific classes. AutoPlayerAttack,
        // AutoPlayerKnockback and AutoPlayerKnockbackAttack below reuse the same classes.
        _StateMachine.AddState(ObjectState.ActorAttack, new P2PPuppetWizardAttackState(_stateHandle));
        _StateMachine.AddState(ObjectState.ActorRunAttack, new P2PPuppetWizardRunAttackState(_stateHandle));        

        _StateMachine.AddState(ObjectState.ActorKnockBack, new P2PPuppetWizardKnockBackState(_stateHandle));
        _StateMachine.AddState(ObjectState.ActorKnockBackAttack, new P2PPuppetWizardKnockBackAttackState(_stateHandle));


        _StateMachine.AddState(ObjectState.AutoPlayerIdle,                  new P2PPuppetPlayerIdleState(_stateHandle));
		_StateMachine.AddState(ObjectState.AutoPlayerMoveToWayPoint,		new AutoBattleP2PPuppetPlayerMoveToWayPointState(_stateHandle));
		_StateMachine.AddState(ObjectState.AutoPlayerMoveToAttack,			new AutoBattleP2PPuppetPlayerMoveToAttackState(_stateHandle));
		_StateMachine.AddState(ObjectState.AutoPlayerMoveToTarget,			new AutoBattleP2PPuppetPlayerMoveToTargetState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerSkillAction,           new P2PPuppetPlayerSkillActionState(_stateHandle));
		_StateMachine.AddState(ObjectState.AutoPlayerAttackAfterIdle,		new AutoBattleP2PPuppetPlayerAttackAfterIdleState(_stateHandle));
		_StateMachine.AddState(ObjectState.AutoPlayerAttackDelay,			new AutoBattleP2PPuppetPlayerAttackDelayState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerDamaged,               new P2PPuppetPlayerDamagedState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerDie,					new P2PPuppetPlayerDieState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerEndGame,				new P2PPuppetPlayerIdleState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerStun,	new P2PPuppetPlayerStunState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerStone,	new P2PPuppetPlayerStoneState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerFrozen,new P2PPuppetPlayerFrozenState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerSleep,	new P2PPuppetPlayerSleepState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerFear,	new P2PPuppetPlayerFearState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerNextActionThink,new P2PPuppetPlayerIdleState(_stateHandle));
		_StateMachine.AddState(ObjectState.AutoPlayerResurrection,			new P2PPuppetPlayerResurrectionState(_stateHandle));
		_StateMachine.AddState(ObjectState.ActorBossDirection,				new P2PPuppetPlayerIdleState(_stateHandle));

        _StateMachine.AddState(ObjectState.AutoPlayerAttack, new P2PPuppetWizardAttackState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerKnockback, new P2PPuppetWizardKnockBackState(_stateHandle));
        _StateMachine.AddState(ObjectState.AutoPlayerKnockbackAttack, new P2PPuppetWizardKnockBackAttackState(_stateHandle));



        // 상태를 초기화한다.
        ChangeState(ObjectState.ActorIdle);
	}

	/// <summary>
	/// Runs after the base agent setup. It turns off obstacle avoidance and makes the capsule
	/// collider a trigger. This requires a CapsuleCollider on the same GameObject.
	/// </summary>
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		_NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
		this.GetComponent<CapsuleCollider>().isTrigger = true;
	}

	//!< Actor 파라미터들을 초기화
	public override void InitActorParameter()
	{
		base.InitActorParameter();
	}

	/// <summary>
	/// The guards run in this order: invincible, null event, then an actor in ActorDie or
	/// AutoPlayerDie. Any one of them ends the call with no damage and no effect.
	/// </summary>
	public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
	{
		if (IsInvincible)
		{
			return;
		}

		if (buffEvent == null)
		{
			return;
		}

		if (_StateMachine._CurrentKey == ObjectState.AutoPlayerDie ||
			_StateMachine._CurrentKey == ObjectState.ActorDie)
		{
			return;
		}

		DamageEvent damageEvent = buffEvent as DamageEvent;

		// For a BuffEvent that is not a DamageEvent, damage stays 0 and isCritical stays false.
		// Only the beaten effect below can then run.
		float damage = 0.0f;
		bool isCritical = false;
		if (damageEvent != null)
		{
			CalcResultDamage(damageEvent, out isCritical, out damage);
		}

		if (damageEvent != null)
		{
			if (damageEvent._BuffEventType == BuffEventType.Damage ||
			    damageEvent._BuffEventType == BuffEventType.ProjectileDamage)
			{
				// An attack counts as a hero attack if the owner is a hero, or if the owner is a
				// projectile whose shooting owner is a hero.
				bool isHeroAttack = false;
				if (damageEvent._Owner.IsHero())
				{
					isHeroAttack = true;
				}
				if ((damageEvent._Owner._ObjectType & ObjectType.Projectile) != 0)
				{
					Projectile projectile = damageEvent._Owner as Projectile;
					if (projectile != null && projectile._ShootingOwner.IsHero())
					{
						isHeroAttack = true;
					}
				}

				// The combo grows only for Damage or ProjectileDamage from a hero, and only while
				// AsyncCreateManager's current caching type is not this class.
				if (AsyncCreateManager.Instance._CurCachingType != GetType() && isHeroAttack)
				{
					FieldPlayManager.Instance.AddCombo();
				}
			}

			// This call runs for every DamageEvent, including buff types other than Damage and
			// ProjectileDamage. The hit sound plays only for a positive sound key.
			NetProxy.ObjectProxy.TakeDamage(damage, isCritical, damageEvent, true);
			if (0 < _damageSoundPathKey)
			{
				PlayHitSound(_damageSoundPathKey);
			}
		}

		// BeatenEffect runs for any non-null event when effect is true. For non-damage buffs it
		// receives isCritical as false.
		if (effect)
		{
			BeatenEffect(buffEvent, isCritical);
		}
	}

	public override void AddMp(int deltaMp, bool isShowValue = true)
	{
		base.AddMp(deltaMp, isShowValue);
	}

	/// <summary>
	/// Returns false for an unknown code. Otherwise it resets the skill found in _MySkills by that
	/// code and makes it the current skill.
	/// </summary>
	public override bool SetUsingSkill(int skillCode)
	{
		if (!IsExistSkill(skillCode))
		{
			return false;
		}
		_MySkills[skillCode].Reset();
		_CurUsingSkill = _MySkills[skillCode];
		
		return true;
	}

	public override void RefreshHpBar()
	{
		// Without a party state bar, nothing is refreshed.
		if (_uiCtnPartyStateBar != null)
		{
			_uiCtnPartyStateBar.RefreshHealth(_CurrentHp, _MaxHp);
		}
	}

	public override void RefreshMpBar()
	{
		
	}

	/// <summary>
	/// Non-puppets always return true. A puppet returns false in the direction, die and end-game
	/// states, both Actor and AutoPlayer, and in AutoPlayerSkillAction. Every other state returns
	/// true, ActorSkillAction included.
	/// </summary>
	public override bool CheckAbleOverlapState()
	{
		if (IsPuppet() == false)
		{
			return true;
		}

		if (_CurrentStateKey == ObjectState.ActorDirection ||
			_CurrentStateKey == ObjectState.ActorDie ||
			_CurrentStateKey == ObjectState.ActorEndGame)
		{
			return false;
		}
		else if (_CurrentStateKey == ObjectState.AutoPlayerDirection ||
				 _CurrentStateKey == ObjectState.AutoPlayerDie ||
				 _CurrentStateKey == ObjectState.AutoPlayerEndGame ||
				 _CurrentStateKey == ObjectState.AutoPlayerSkillAction)
		{
			return false;
		}

		return true;
	}
}
