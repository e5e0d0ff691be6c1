/// <summary>
/// Elite variant with its own entrance state. SetTypes does not call the base method, so Normal is
/// not added to the flags.
/// </summary>
public class Fungus_Elite : Fungus {
	public Fungus_Elite() : base() {
	}

	protected override void SetTypes() {
		this._ExistType |= Constants.ActorExistType.Elite;
		this._ExistType |= Constants.ActorExistType.Monster;
	}

	/// <summary>
	/// States for skills 1 to 3 are registered only when the data table has a valid skill code; if
	/// one is missing, that skill state does not exist.
	/// </summary>
	public override void InitStateMachine() {
		this._StateMachine.SetGlobalState(new FungusGlobalState(this));
		FungusEliteStartState state = new FungusEliteStartState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStart, state);
		FungusIdleState state2 = new FungusIdleState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorIdle, state2);
		FungusPatrolState state3 = new FungusPatrolState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPatrol, state3);
		FungusPrepareCombatState state4 = new FungusPrepareCombatState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, state4);
		FungusChaseState state5 = new FungusChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorChase, state5);
		// Detour chase uses the shared monster state, not a Fungus-specific one.
		MonsterDetourChaseState state6 = new MonsterDetourChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, state6);
		FungusMoveToPositionState state7 = new FungusMoveToPositionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, state7);
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill1_code")) {
			FungusSkillActionState state8 = new FungusSkillActionState(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state8);
			// The action values are the skill info followed by the buffs built from the same skill
			// code; the skill states rely on this order.
			state8.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill1_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill1_code"), this, null)
			});
		}
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill2_code")) {
			FungusSkillAction2State state9 = new FungusSkillAction2State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state9);
			state9.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill2_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill2_code"), this, null)
			});
		}
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill3_code")) {
			FungusSkillAction3State state10 = new FungusSkillAction3State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, state10);
			state10.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill3_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill3_code"), this, null)
			});
		}
		FungusAttackDelayState state11 = new FungusAttackDelayState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, state11);
		FungusDamagedState state12 = new FungusDamagedState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, state12);
		FungusKnockBackState state13 = new FungusKnockBackState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, state13);
		FungusStunState state14 = new FungusStunState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStun, state14);
		FungusReturnToSpawnPosState state15 = new FungusReturnToSpawnPosState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, state15);
		FungusDieState state16 = new FungusDieState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDie, state16);
		FungusNextActionThinkState state17 = new FungusNextActionThinkState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, state17);
		MonsterMagnetState state18 = new MonsterMagnetState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMagnet, state18);
		MonsterStoneState state19 = new MonsterStoneState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStone, state19);
		MonsterFrozenState state20 = new MonsterFrozenState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFrozen, state20);
		MonsterFearState state21 = new MonsterFearState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFear, state21);
		MonsterSleepState state22 = new MonsterSleepState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorSleep, state22);
		MonsterArmorBreaked state23 = new MonsterArmorBreaked(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, state23);
		// With no direction the entrance is skipped and the monster goes straight to idle.
		if (this.IsNoDirection()) {
			this.ChangeState(Constants.ObjectState.ActorIdle, true, new object[0]);
		}
		else {
			this.ChangeState(Constants.ObjectState.ActorStart, true, new object[0]);
		}
		// Skill 0 is registered after the first ChangeState, so it cannot be used while that first
		// state is being entered.
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill0_code")) {
			FungusSkillAction0State state24 = new FungusSkillAction0State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state24);
			state24.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill0_code")
			});
		}
	}

	/// <summary>
	/// Nothing is played here; the direction only sets the trigger that starts the entrance
	/// animation.
	/// </summary>
	public override void Direction() {
	}

	public override void PreDirection() {
		// Sets the flag that lets the start state leave its looping pre-entrance pose.
		this._DirectionTrigger = true;
	}
}
