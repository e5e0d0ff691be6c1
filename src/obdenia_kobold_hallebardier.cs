/*
 * Builds the Obdenia kobold hallebardier monster on ObdeniaMonsterRootBase, following the same
 * setup sequence as the kobold soldier: flags, shadow and animation controller, actor parameters,
 * then a state machine. Effect keys come from KoboldHallebardierEffect, with the Elite flag
 * choosing the boss table and a miss falling back to the base lookup. Up to three optional skill
 * states register from the monster's data row, the chase state is the Obdenia subclass, and the
 * machine starts in ActorReadyOrder. The elite subclass adds a skill0 state and a boss direction
 * state after the base setup has already changed state.
 */
using UnityEngine;

using OBTARIX;

public class ObdeniaKoboldHallebardier : ObdeniaMonsterRootBase
{
	public ObdeniaKoboldHallebardier() : base()
	{
	}

	public override int GetEffectPathKey(string effectName)
	{
		// The Elite flag picks the boss table, and a result of 0 or less falls through to the base
		// lookup.
		int key = KoboldHallebardierEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));

		if(0 < key)
		{
			return key;
		}

		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// ORs flags onto _ExistType. The elite subclass replaces this method and sets Elite instead of
	/// Normal.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// If base setup leaves no mesh object, this method assigns no shadow and no animation
		// controller.
		if(_PartsController._MeshObject == null)
		{
			return;
		}

		// 그림자 초기화
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0.0f, Constants.ShadowType.Default);

		// Reuses an existing AnimationControllerBase on the mesh before adding a new one.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		// Uses the kobold_lancer_ prefix and Kobold_lancer folder, not the soldier's.
		_AnimationController.Initialize(this, "kobold_lancer_", "Characters/" + "Monster/Kobold_lancer/Animation/");
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();


		// With a _Scale of 3, height becomes 0.015 × 3 = 0.045.
		_Height = 0.015f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455401;
	}

	/// <summary>
	/// Follows the soldier's setup, with a third skill slot, the Obdenia chase state, and an
	/// ActorReadyOrder state that becomes the starting state.
	/// </summary>
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new KoboldHallebardierGlobalState(this));

		KoboldHallebardierIdleState idleState = new KoboldHallebardierIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		KoboldHallebardierPatrolState patrolState = new KoboldHallebardierPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		KoboldHallebardierPrepareCombatState prepareCombatState = new KoboldHallebardierPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		KoboldHallebardierMoveToPositionState moveToPositionState = new KoboldHallebardierMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

		// Each skill slot registers only when its DataTable column holds a valid code, and its
		// skill info and buffs come from that same column.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			KoboldHallebardierSkillActionState skillActionState = new KoboldHallebardierSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			KoboldHallebardierSkillAction2State skillActionState = new KoboldHallebardierSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			KoboldHallebardierSkillAction3State skillActionState = new KoboldHallebardierSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		KoboldHallebardierAttackDelayState attackDelayState = new KoboldHallebardierAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		KoboldHallebardierDamagedState damagedState = new KoboldHallebardierDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		KoboldHallebardierKnockBackState knockBackState = new KoboldHallebardierKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

		KoboldHallebardierStunState stunState = new KoboldHallebardierStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		KoboldHallebardierReturnToSpawnPosState returnToSpawnPos = new KoboldHallebardierReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPos);

		KoboldHallebardierDieState dieState = new KoboldHallebardierDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

		KoboldHallebardierNextActionThinkState nextActionState = new KoboldHallebardierNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionState);

		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);


		// ActorChase maps to the Obdenia chase subclass rather than to a kobold one.
		ObdeniaKoboldHallebardierChaseState chaseState = new ObdeniaKoboldHallebardierChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);


		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

		// Starts in ActorReadyOrder rather than ActorIdle, after every state in this method is
		// registered.
		ChangeState(Constants.ObjectState.ActorReadyOrder);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	/// <summary>
	/// Adds slot 3, mapped to _atk03, alongside slots 1 and 2. Any other number returns an empty
	/// string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string anmPath = string.Empty;
		switch(skillNum)
		{
		case 1:
			anmPath = _atk01;
			break;
		case 2:
			anmPath = _atk02;
			break;
		case 3:
			anmPath = _atk03;
			break;
		}
		return anmPath;
	}
}

public class ObdeniaKoboldHallebardierChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaKoboldHallebardierChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}

/// <summary>
/// Only the elite subclass registers this state, under ActorSkillAction0.
/// </summary>
public class ObdeniaKoboldHallebardierSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaKoboldHallebardierSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}

/// <summary>
/// The Elite flag switches effect lookups to the boss table, and InitStateMachine appends two
/// states.
/// </summary>
public class ObdeniaKoboldHallebardier_Elite : ObdeniaKoboldHallebardier
{
	public ObdeniaKoboldHallebardier_Elite() : base()
	{
	}

	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		// The base call has already switched to ActorReadyOrder, so both additions below happen
		// after that state change.
		base.InitStateMachine();

		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaKoboldHallebardierSkillAction0State skillActionState = new ObdeniaKoboldHallebardierSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillActionState);
			// SetActionValue takes only the skill info here, with no buff list.
			skillActionState.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}

		// Unlike skill0, the boss direction state is registered without any skill-code check.
		ObdeniaMonsterBossDirectionState bossDirectState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectState);
	}
}
