/// <summary>
/// Elite drake for networked play, reusing the Drake states and adding the Obdenia chase, skill 0,
/// ready-order and boss-direction states.
/// </summary>
public class ObdeniaDrake_Elite : ObdeniaDrake
{
	public ObdeniaDrake_Elite()
	{
	}
	
	/// <summary>
	/// The Elite and Monster flags are ORed in, so bits set earlier stay.
	/// </summary>
	protected override void SetTypes()
	{
		this._ExistType |= Constants.ActorExistType.Elite;
		this._ExistType |= Constants.ActorExistType.Monster;
	}
	
	/// <summary>
	/// Builds the whole state set here without calling the base class version, registering Drake
	/// states, shared monster states and Obdenia chase, skill 0, ready-order and boss-direction
	/// states, then enters ActorStart.
	/// </summary>
	public override void InitStateMachine()
	{
		this._StateMachine.SetGlobalState(new DrakeGlobalState(this));
		// The elite start state is added with no check for an existing ActorStart entry.
		DrakeEliteStartState drakeEliteStartState = new DrakeEliteStartState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStart, drakeEliteStartState);
		DrakeIdleState drakeIdleState = new DrakeIdleState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorIdle, drakeIdleState);
		DrakePrepareCombatState drakePrepareCombatState = new DrakePrepareCombatState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, drakePrepareCombatState);
		DrakeMoveToPositionState drakeMoveToPositionState = new DrakeMoveToPositionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, drakeMoveToPositionState);
		// Skill states 1 to 4 exist only for skill codes the data table marks valid; each gets,
		// through SetActionValue, its skill info and then the buffs built from the same code.
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill1_code"))
		{
			DrakeSkillActionState drakeSkillActionState = new DrakeSkillActionState(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, drakeSkillActionState);
			drakeSkillActionState.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill1_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill1_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill2_code"))
		{
			DrakeSkillAction2State drakeSkillAction2State = new DrakeSkillAction2State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, drakeSkillAction2State);
			drakeSkillAction2State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill2_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill2_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill3_code"))
		{
			DrakeSkillAction3State drakeSkillAction3State = new DrakeSkillAction3State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, drakeSkillAction3State);
			drakeSkillAction3State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill3_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill3_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill4_code"))
		{
			DrakeSkillAction4State drakeSkillAction4State = new DrakeSkillAction4State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, drakeSkillAction4State);
			drakeSkillAction4State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill4_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill4_code"), this, null)
			});
		}
		// The remaining Drake and shared monster states are registered for every elite drake,
		// whatever its skill data.
		DrakeAttackDelayState drakeAttackDelayState = new DrakeAttackDelayState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, drakeAttackDelayState);
		DrakeDamagedState drakeDamagedState = new DrakeDamagedState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, drakeDamagedState);
		DrakeKnockBackState drakeKnockBackState = new DrakeKnockBackState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, drakeKnockBackState);
		DrakeStunState drakeStunState = new DrakeStunState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStun, drakeStunState);
		DrakeReturnToSpawnPosState drakeReturnToSpawnPosState = new DrakeReturnToSpawnPosState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, drakeReturnToSpawnPosState);
		DrakeDieState drakeDieState = new DrakeDieState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDie, drakeDieState);
		MonsterMagnetState monsterMagnetState = new MonsterMagnetState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMagnet, monsterMagnetState);
		MonsterStoneState monsterStoneState = new MonsterStoneState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStone, monsterStoneState);
		MonsterFrozenState monsterFrozenState = new MonsterFrozenState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFrozen, monsterFrozenState);
		MonsterFearState monsterFearState = new MonsterFearState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFear, monsterFearState);
		MonsterSleepState monsterSleepState = new MonsterSleepState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorSleep, monsterSleepState);
		DrakeNextActionThinkState drakeNextActionThinkState = new DrakeNextActionThinkState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, drakeNextActionThinkState);
		// The chase slot holds the Obdenia chase state, not the Drake one.
		ObdeniaDrakeChaseState obdeniaDrakeChaseState = new ObdeniaDrakeChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorChase, obdeniaDrakeChaseState);
		MonsterDetourChaseState monsterDetourChaseState = new MonsterDetourChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, monsterDetourChaseState);
		// Skill 0 is optional like the others, but its action value holds only the skill info,
		// with no buff list.
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill0_code"))
		{
			ObdeniaDrakeSkillAction0State obdeniaDrakeSkillAction0State = new ObdeniaDrakeSkillAction0State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, obdeniaDrakeSkillAction0State);
			obdeniaDrakeSkillAction0State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill0_code")
			});
		}
		// The ready-order and boss-direction states are Obdenia versions, registered next to the
		// Drake boss intro and the shared armor-break state.
		ObdeniaMonsterReadyOrderState obdeniaMonsterReadyOrderState = new ObdeniaMonsterReadyOrderState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, obdeniaMonsterReadyOrderState);
		ObdeniaMonsterBossDirectionState obdeniaMonsterBossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorBossDirection, obdeniaMonsterBossDirectionState);
		DrakeIntroBossState drakeIntroBossState = new DrakeIntroBossState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorBossIntro, drakeIntroBossState);
		MonsterArmorBreaked monsterArmorBreaked = new MonsterArmorBreaked(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, monsterArmorBreaked);
		// Runs only after all states are registered; there is no IsNoDirection check here, so
		// every elite drake begins in ActorStart.
		base.ChangeState(Constants.ObjectState.ActorStart, true, new object[0]);
	}
}
