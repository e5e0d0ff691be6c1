/*
 * Elite form of the Obdenia magma lava that keeps the parent's hit tests, initialisation and death
 * cleanup. It flags itself as Elite and Monster instead of Boss and builds its own state table.
 * That table uses the elite start state, drops the armor-break state, and adds a boss-direction
 * state. Direction is emptied and PreDirection only raises _DirectionTrigger.
 */
using UnityEngine;
using OBTARIX;

/// <summary>
/// Inherits effect lookup, IsValidPoint, mesh and parameter initialisation, and DieProcess
/// unchanged from ObdeniaMagmaLava.
/// </summary>
public class ObdeniaMagmaLava_Elite : ObdeniaMagmaLava
{
	/// <summary>
	/// Replaces the parent's override, so this class ORs in Elite and Monster and does not add
	/// Boss.
	/// </summary>
	protected override void SetTypes ()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	/// <summary>
	/// Does not call the parent version, so only the states registered here exist, and
	/// ActorArmorBreak is not among them.
	/// </summary>
	public override void InitStateMachine ()
	{
		_StateMachine.SetGlobalState(new MagmaLavaGlobalState(this));

		// ActorStart uses the elite start state, not the regular one.
		MagmaLavaEliteStartState eliteStart = new MagmaLavaEliteStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, eliteStart);
		
		MagmaLavaIdleState idleState = new MagmaLavaIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		MagmaLavaPatrolState patrolState = new MagmaLavaPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		MagmaLavaPrepareCombatState prepareCombatState = new MagmaLavaPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		MagmaLavaMoveToPositionState moveToPositionState = new MagmaLavaMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

		// Each skill state is added only when IsVaildSkillCode accepts its column for this
		// object's code. For skills 1 to 5 the action value holds the skill info and the buff list
		// built from the same code.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			MagmaLavaSkillActionState skillActionState = new MagmaLavaSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(new object[] { GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null) });
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			MagmaLavaSkillAction2State skillAction2State = new MagmaLavaSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(new object[] { GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null) });
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			MagmaLavaSkillAction3State skillAction3State = new MagmaLavaSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(new object[] { GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null) });
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			MagmaLavaSkillAction4State skillAction4State = new MagmaLavaSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4State);
			skillAction4State.SetActionValue(new object[] { GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "monster_skill4_code"), this, null) });
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill5_code"))
		{
			MagmaLavaSkillAction5State skillAction5State = new MagmaLavaSkillAction5State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction5, skillAction5State);
			skillAction5State.SetActionValue(new object[] { GetSkillInfo("monster_skill5_code"), GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "monster_skill5_code"), this, null) });
		}

		// Skill 0 gets only its skill info.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			MagmaLavaSkillAction0State skillAction0State = new MagmaLavaSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(new object[] { GetSkillInfo("monster_skill0_code") });
		}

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

		// Chase and ready-order use the Obdenia states, as in the parent.
		ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

		// The boss-intro state is still registered for the elite.
		MagmaLavaIntroBossState introBossState = new MagmaLavaIntroBossState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossIntro, introBossState);

		// Under the same skill-0 gate, ObdeniaMonsterSkillAction5Base is registered with the
		// ActorSkillAction0 key and given only the skill info.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaMonsterSkillAction5Base skillAction0State = new ObdeniaMonsterSkillAction5Base(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(new object[] { GetSkillInfo("monster_skill0_code") });
		}

		// The boss-direction state is added here and is not in the parent's table.
		ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
		// 스테이트 초기화
		ChangeState(Constants.ObjectState.ActorStart, true);
	}

	/// <summary>
	/// Has an empty body and does not call the base, so no inherited Direction behavior runs for
	/// this elite.
	/// </summary>
	public override void Direction()
	{
	}

	/// <summary>
	/// Only raises _DirectionTrigger and does not call the base PreDirection.
	/// </summary>
	public override void PreDirection()
	{
		_DirectionTrigger = true;
	}
}
