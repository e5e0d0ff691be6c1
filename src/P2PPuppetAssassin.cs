/*
 * Sets up a puppet assassin whose states are all built on one shared P2PPuppetStateHandler, so
 * every state works on the same handler while the actor switches between them. Damage taken is
 * computed locally and reported through NetProxy.ObjectProxy, and hits from the hero add to the
 * field combo. The actor counts as player and puppet, treats players as hostile in PVP fields, and
 * moves without obstacle avoidance using a trigger capsule. It refuses overlapping states during
 * direction, death, end of game and AutoPlayer skill actions.
 */
using UnityEngine;

public class P2PPuppetAssassin : AssassinBase {
	public P2PPuppetAssassin() { }

	/// <summary>
	/// Created with the actor and handed to every state in InitStateMachine, so all states share
	/// this one handler instance.
	/// </summary>
	private P2PPuppetStateHandler _stateHandle = new P2PPuppetStateHandler();
	public P2PPuppetStateHandler StateHandle { 
		get { return _stateHandle; }
	}
	 
	protected override void SetTypes() {
		_ExistType |= Constants.ActorExistType.Player;
		_ExistType |= Constants.ActorExistType.Puppet;

		base.SetTypes();
	}

	/// <summary>
	/// In PVP fields players become the hostile group, and elsewhere the base decides. Either way,
	/// Puppet is added to the actor's own group.
	/// </summary>
	protected override void SetForceGroup() {
		if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP) {
			_HostileForceGroup = Constants.ForceGroupType.Player;
		} else {
			base.SetForceGroup();
		}
		_ForceGroup |= Constants.ForceGroupType.Puppet;
	}

	/// <summary>
	/// Both the Actor and AutoPlayer key families are registered, so either kind of key can switch
	/// the actor. Each key gets its own state instance, and several AutoPlayer keys, such as
	/// EndGame and NextActionThink, plus ActorBossDirection, get a puppet idle state.
	/// </summary>
	public override void InitStateMachine() {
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
		_StateMachine.AddState(Constants.ObjectState.ActorFuryStart, new P2PPuppetPlayerFuryStartState(_stateHandle));

		// These are the assassin-specific attack and knockback states; the same types are
		// registered again under the AutoPlayer keys below.
		_StateMachine.AddState(Constants.ObjectState.ActorAttack, new P2PPuppetAssassinAttackState(_stateHandle));
		_StateMachine.AddState(Constants.ObjectState.ActorRunAttack, new P2PPuppetAssassinRunAttackState(_stateHandle));
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new P2PPuppetAssassinKnockBackState(_stateHandle));
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBackAttack, new P2PPuppetAssassinKnockBackAttackState(_stateHandle));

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
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack, new P2PPuppetAssassinAttackState(_stateHandle));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback, new P2PPuppetAssassinKnockBackState(_stateHandle));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack, new P2PPuppetAssassinKnockBackAttackState(_stateHandle));

		// Starts in ActorIdle, which must already be registered above.
		ChangeState(Constants.ObjectState.ActorIdle);
	}


	/// <summary>
	/// A CapsuleCollider must exist on the object, as the cast result is used without a check.
	/// </summary>
	protected override void InitNavMeshAgent() {
		base.InitNavMeshAgent();
		_NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;

		((Collider)GetComponent<CapsuleCollider>()).isTrigger = true;
	}

	public override void InitActorParameter() {
		base.InitActorParameter();
	}
	
	/// <summary>
	/// Damage is ignored while invincible, for a null event, or once the actor is in either die
	/// state, so a dead puppet takes no further hits.
	/// </summary>
	public override void TakeDamage(BuffEvent buffEvent, bool effect = true) {
		if(IsInvincible) {
			return;
		}
		if (buffEvent == null) {
			return;
		}

		if (_StateMachine._CurrentKey == Constants.ObjectState.ActorDie || _StateMachine._CurrentKey == Constants.ObjectState.AutoPlayerDie) {
			return;
		}

		// Non-damage buff events skip the calculation and the network report, and can only show
		// the beaten effect below; result and isCritical stay 0 and false for them.
		DamageEvent damageEvent = buffEvent as DamageEvent;
		float result = 0.0f;
		bool isCritical = false;
		if (damageEvent != null) {
			CalcResultDamage(damageEvent, out isCritical, out result);
		}

		if (damageEvent != null) {
			if (damageEvent._BuffEventType == BuffEventType.Damage || damageEvent._BuffEventType == BuffEventType.ProjectileDamage) {
				bool isHeroAttack = false;
				if (damageEvent._Owner.IsHero()) {
					isHeroAttack = true;
				}
				if ((damageEvent._Owner._ObjectType & Constants.ObjectType.Projectile) != 0) {
					Projectile plj = damageEvent._Owner as Projectile;
					if (plj != null && plj._ShootingOwner.IsHero()) {
						isHeroAttack = true;
					}
				}
				// Combo credit needs a direct damage or projectile hit whose owner, or projectile
				// shooter, is the hero. The manager's current caching type must also differ from
				// this class.
				if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != this.GetType()) {	// 퍼지를 하면 콤보를 넣지 않는다.

					if (isHeroAttack) {
						SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo();
					}
				}
			}
			// Every DamageEvent, whatever its event type, is reported with its computed amount,
			// and the hit sound plays only for a positive sound key.
			NetProxy.ObjectProxy.TakeDamage(result, isCritical, damageEvent);
			if(0 < _damageSoundPathKey)
				PlayHitSound(_damageSoundPathKey);
		}


		// The beaten effect applies to any non-null buff event when effect is true, with
		// isCritical false unless damage was calculated.
		if (effect) {
			BeatenEffect(buffEvent, isCritical);
		}
	}

	public override void AddMp(int deltaMp, bool isShowValue=true) {
		base.AddMp(deltaMp, isShowValue);
	}


	/// <summary>
	/// Returns false for a skill this actor lacks. Otherwise it resets the stored skill before
	/// making it the current one.
	/// </summary>
	public override bool SetUsingSkill(int skillCode) {
		if (IsExistSkill(skillCode) == false) {
			return false;
		}

		_MySkills[skillCode].Reset();

		_CurUsingSkill = _MySkills[skillCode];

		return true;
	}

	public override void RefreshHpBar() {
		if (_uiCtnPartyStateBar != null) {
			_uiCtnPartyStateBar.RefreshHealth(_CurrentHp, _MaxHp);
		}
	}

	public override void RefreshMpBar() {
	}

	/// <summary>
	/// Actors that are not puppets always allow overlap. A puppet refuses it in the direction, die
	/// and end-game states of both families and in AutoPlayerSkillAction, and allows it in every
	/// other state.
	/// </summary>
	public override bool CheckAbleOverlapState() {
		
		if (IsPuppet() == false) {
			return true;
		}

		if (_CurrentStateKey == Constants.ObjectState.ActorDirection
			|| _CurrentStateKey == Constants.ObjectState.ActorDie
			|| _CurrentStateKey == Constants.ObjectState.ActorEndGame
			) {
			return false;
		} else if (_CurrentStateKey == Constants.ObjectState.AutoPlayerDirection
			|| _CurrentStateKey == Constants.ObjectState.AutoPlayerDie
			|| _CurrentStateKey == Constants.ObjectState.AutoPlayerEndGame
			|| _CurrentStateKey == Constants.ObjectState.AutoPlayerSkillAction
			) {
			return false;
		}
		return true;
	}
}
