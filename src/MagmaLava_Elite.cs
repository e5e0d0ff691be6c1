
/// <summary>
/// Elite variant of MagmaLava that flags itself as Elite and Monster and builds its own state
/// table. The table uses the elite start state, the MagmaLava and shared Monster reaction states,
/// and one skill state for each skill code the data table accepts. Skill states receive their skill
/// info and, for skills 1 to 5, the buff list resolved from the same code. All states are
/// registered before the final ChangeState into ActorStart, which needs that state to be present.
/// </summary>
public class MagmaLava_Elite : MagmaLava
{
	/// <summary>
	/// ORs Elite and Monster into _ExistType without clearing any bits already set.
	/// </summary>
	protected override void SetTypes ()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	/// <summary>
	/// Sets the global state first and then maps each ObjectState key to a new state instance bound
	/// to this actor.
	/// </summary>
	public override void InitStateMachine ()
	{
		_StateMachine.SetGlobalState(new MagmaLavaGlobalState(this));

		MagmaLavaEliteStartState eliteStart = new MagmaLavaEliteStartState(this);
		// ActorStart uses the elite start state instead of the regular start state.
		_StateMachine.AddState(Constants.ObjectState.ActorStart, eliteStart);

		MagmaLavaIdleState idleState = new MagmaLavaIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		MagmaLavaPatrolState patrolState = new MagmaLavaPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		MagmaLavaPrepareCombatState prepareCombatState = new MagmaLavaPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		MagmaLavaChaseState chaseState = new MagmaLavaChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		// The detour chase uses the shared Monster state, not a MagmaLava state.
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
		
		MagmaLavaMoveToPositionState moveToPositionState = new MagmaLavaMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
		
		// Each skill state is added only when IsVaildSkillCode accepts that skill column for this
		// object's code, so a monster without skill 1 has no ActorSkillAction entry.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			MagmaLavaSkillActionState skillActionState = new MagmaLavaSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			// The action value is a two-element array: first the skill info from GetSkillInfo,
			// then the buffs that GameUtil.GetBuffs builds from the integer skill code read from
			// the data table, with this actor as the second argument.
			skillActionState.SetActionValue(new object[]{GetSkillInfo("monster_skill1_code"),GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode,"monster_skill1_code"),this,null)});
		}
		
		// Skills 2 to 5 repeat the same gate and the same two-element action value, each under its
		// own ActorSkillAction key.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			MagmaLavaSkillAction2State skillAction2State = new MagmaLavaSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(new object[]{GetSkillInfo("monster_skill2_code"),GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode,"monster_skill2_code"),this,null)});
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			MagmaLavaSkillAction3State skillAction3State = new MagmaLavaSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(new object[]{GetSkillInfo("monster_skill3_code"),GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode,"monster_skill3_code"),this,null)});
		}
		
		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			MagmaLavaSkillAction4State skillAction4State = new MagmaLavaSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4State);
			skillAction4State.SetActionValue(new object[]{GetSkillInfo("monster_skill4_code"),GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode,"monster_skill4_code"),this,null)});
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill5_code"))
		{
			MagmaLavaSkillAction5State skillAction5State = new MagmaLavaSkillAction5State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction5, skillAction5State);
			skillAction5State.SetActionValue(new object[]{GetSkillInfo("monster_skill5_code"),GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode,"monster_skill5_code"),this,null)});
		}

		// From here on, states are registered unconditionally.
		MagmaLavaAttackDelayState attackDelayState = new MagmaLavaAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
		
		MagmaLavaDamagedState damageState = new MagmaLavaDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damageState);
		
		MagmaLavaKnockBackState knockBackState = new MagmaLavaKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		
		MagmaLavaStunState stunState = new MagmaLavaStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		
		MagmaLavaReturnToSpawnPosState returnToSpawnPosState = new MagmaLavaReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
		
		MagmaLavaDieState dieState = new MagmaLavaDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		
		MagmaLavaNextActionThinkState nextActionThinkState = new MagmaLavaNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
		
		// Magnet, stone, frozen, fear and sleep use the shared Monster states.
		MonsterMagnetState magetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magetState);
		
		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
		
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
		
		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
		
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

		// Skill 0 is registered after all other states, and its action value holds only the skill
		// info, with no buff list.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			MagmaLavaSkillAction0State skillAction0State = new MagmaLavaSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(new object[]{GetSkillInfo("monster_skill0_code")});
		}
		// 스테이트 초기화
		ChangeState(Constants.ObjectState.ActorStart, true);
	}
}
