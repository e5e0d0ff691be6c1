/*
 * Builds the Obdenia kobold soldier monster on ObdeniaMonsterRootBase by reusing the kobold
 * soldier pieces: the KoboldSoldierEffect tables, KoboldSoldierGlobalState and most of the
 * KoboldSoldier state classes. It differs from KoboldSoldier in its larger shadow, its Obdenia
 * chase state, an added ActorReadyOrder state that the machine starts in, and the absence of a
 * navigation radius override. Effect keys follow the same rule: the Elite flag chooses the boss
 * table, and a miss falls back to the base lookup.
 */
using UnityEngine;
using System.Collections.Generic;

using OBTARIX;

public class ObdeniaKoboldSoldier : ObdeniaMonsterRootBase
{
	public ObdeniaKoboldSoldier() : base()
	{
	}

	public override int GetEffectPathKey(string effectName)
	{
		// Shares KoboldSoldierEffect with KoboldSoldier, so edits to those tables affect both
		// monsters. The Elite flag picks the boss table.
		int key = KoboldSoldierEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));

		// A key of 0 or less means the name is absent, so the base lookup is tried.
		if(0 < key)
		{
			return key;
		}

		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// ORs Normal and Monster onto whatever flags _ExistType already holds.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	/// <summary>
	/// Keeps only the base agent setup; unlike KoboldSoldier, no radius is set here.
	/// </summary>
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object, the method stops before the shadow and the animation controller
		// are assigned.
		if(_PartsController._MeshObject == null)
		{
			return;
		}

		// 그림자 초기화
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0.0f, Constants.ShadowType.Default);

		// Reuses an AnimationControllerBase already on the mesh and adds one only when it is
		// missing.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		// Uses the same prefix and folder as KoboldSoldier.
		_AnimationController.Initialize(this, "kobold_soldier_", "Characters/" + "Monster/Kobold_soldier/Animation/");
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();


		// Height is 0.015 per unit of _Scale, so a _Scale of 1 gives 0.015.
		_Height = 0.015f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455401;
	}

	/// <summary>
	/// Installs the kobold soldier global state and states, so their sound, particle and super
	/// armor handling applies here too. The two skill states register only when their skill codes
	/// are valid.
	/// </summary>
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new KoboldSoldierGlobalState(this));

		KoboldSoldierIdleState idleState = new KoboldSoldierIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		KoboldSoldierPatrolState patrolState = new KoboldSoldierPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		KoboldSoldierPrepareCombatState prepareCombatState = new KoboldSoldierPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		KoboldSoldierMoveToPositionState moveToPositionState = new KoboldSoldierMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			KoboldSoldierSkillActionState skillActionState = new KoboldSoldierSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			List<BuffEvent> buffs = GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), buffs);
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			KoboldSoldierSkillAction2State skillActionState2 = new KoboldSoldierSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
			List<BuffEvent> buffs = GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this);
			skillActionState2.SetActionValue(GetSkillInfo("monster_skill2_code"), buffs);
		}

		KoboldSoldierAttackDelayState attackDelayState = new KoboldSoldierAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		KoboldSoldierDamagedState damagedState = new KoboldSoldierDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		KoboldSoldierKnockBackState knockBackState = new KoboldSoldierKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);


		KoboldSoldierStunState stunState = new KoboldSoldierStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		KoboldSoldierReturnToSpawnPosState returnToSpawnPos = new KoboldSoldierReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPos);

		KoboldSoldierDieState dieState = new KoboldSoldierDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

		KoboldSoldierNextActionThinkState nextActionState = new KoboldSoldierNextActionThinkState(this);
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

		// ActorChase maps to the Obdenia chase subclass rather than to KoboldSoldierChaseState.
		ObdeniaKoboldSoldierChaseState chaseState = new ObdeniaKoboldSoldierChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

		// Starts in ActorReadyOrder, after all states are registered.
		ChangeState(Constants.ObjectState.ActorReadyOrder);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	/// <summary>
	/// Slots 1 and 2 map to _atk01 and _atk02; other numbers give an empty string.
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
		}
		return anmPath;
	}
}

public class ObdeniaKoboldSoldierChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaKoboldSoldierChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}

/// <summary>
/// Derives from ObdeniaMonsterSkillAction5Base without changes.
/// </summary>
public class ObdeniaKoboldSoldierSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaKoboldSoldierSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
