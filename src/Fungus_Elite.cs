/// <summary>
/// Sets up an elite fungus: it flags the monster as Elite and Monster, fills its state machine, and
/// lets the spawn direction start it through PreDirection. InitStateMachine registers the fungus
/// states plus generic monster states. Each numbered skill state is added only when the data table
/// has a valid code for it. It then enters either ActorIdle or the elite start state, depending on
/// IsNoDirection. Skill 0 is registered after that first state change.
/// </summary>
public class Fungus_Elite : Fungus {
	public Fungus_Elite() : base() {
	}

	protected override void SetTypes() {
		// Both flags are ORed in, so any bits already set in _ExistType stay set.
		this._ExistType |= Constants.ActorExistType.Elite;
		this._ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine() {
		this._StateMachine.SetGlobalState(new FungusGlobalState(this));
		FungusEliteStartState startState = new FungusEliteStartState(this);
		// Registered under ActorStart, the state entered below unless IsNoDirection is true.
		this._StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
		FungusIdleState idleState = new FungusIdleState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
		FungusPatrolState patrolState = new FungusPatrolState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
		FungusPrepareCombatState prepareCombatState = new FungusPrepareCombatState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
		FungusChaseState chaseState = new FungusChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
		FungusMoveToPositionState moveToPositionState = new FungusMoveToPositionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
		// Each skill state gets two values: the skill info for its code column, and the buffs
		// built from the integer the data table holds under that column for this object. A missing
		// or invalid code leaves the state unregistered.
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill1_code")) {
			FungusSkillActionState skillActionState = new FungusSkillActionState(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill1_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill1_code"), this, null)
			});
		}
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill2_code")) {
			FungusSkillAction2State skillActionState2 = new FungusSkillAction2State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
			skillActionState2.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill2_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill2_code"), this, null)
			});
		}
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill3_code")) {
			FungusSkillAction3State skillActionState3 = new FungusSkillAction3State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillActionState3);
			skillActionState3.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill3_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill3_code"), this, null)
			});
		}
		FungusAttackDelayState attackDelayState = new FungusAttackDelayState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
		FungusDamagedState damagedState = new FungusDamagedState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
		FungusKnockBackState knockBackState = new FungusKnockBackState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		FungusStunState stunState = new FungusStunState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		FungusReturnToSpawnPosState returnToSpawnPosState = new FungusReturnToSpawnPosState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
		FungusDieState dieState = new FungusDieState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		FungusNextActionThinkState nextActionThinkState = new FungusNextActionThinkState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
		// The magnet, stone, frozen, fear and sleep states and the armor-break state use the
		// generic monster versions.
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);
		MonsterStoneState stoneState = new MonsterStoneState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
		MonsterFearState fearState = new MonsterFearState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
		MonsterSleepState sleepState = new MonsterSleepState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);
		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);
		// The first state is chosen once the other states are registered: without direction the
		// monster goes straight to idle, otherwise to the elite start state.
		if (this.IsNoDirection()) {
			this.ChangeState(Constants.ObjectState.ActorIdle, true, new object[0]);
		}
		else {
			this.ChangeState(Constants.ObjectState.ActorStart, true, new object[0]);
		}
		// Skill 0 receives only skill info, with no buff list, unlike skills 1 to 3.
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill0_code")) {
			FungusSkillAction0State skillAction0State = new FungusSkillAction0State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill0_code")
			});
		}
	}

	/// <summary>
	/// Does nothing here; the start state runs the spawn sequence on its own.
	/// </summary>
	public override void Direction() {
	}

	/// <summary>
	/// Sets the flag that FungusEliteStartState.UpdateReady reads, so the start animation can play
	/// even before combat is allowed.
	/// </summary>
	public override void PreDirection() {
		this._DirectionTrigger = true;
	}
}
