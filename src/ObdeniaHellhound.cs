/*
 * Actor class for the Obdenia hellhound. Effect names resolve through HellhoundEffect's boss or
 * normal table, chosen by the Boss bit, and then through the base class. Setup sizes the shadow,
 * binds the "hellhound_" animation clips, sets height and damage sound, and registers the state
 * machine, whose skill states depend on valid skill codes. Unlike the minion, it starts in the
 * ReadyOrder state rather than Idle.
 */
using UnityEngine;


public class ObdeniaHellhound: ObdeniaMonsterRootBase
{
	public ObdeniaHellhound()
	{
	}

	/**
	  * @brief	파티클 리스트 키 반환
	  */
	public override int GetEffectPathKey(string effectName)
	{
		// A result of 0 means HellhoundEffect has no entry for this name, so the base class lookup
		// is used instead.
		int ret = HellhoundEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
		if(0 < ret)
			return ret;
		
		return base.GetEffectPathKey(effectName);
	}

	protected override void SetTypes()
	{
		// OR-ed in, so bits already present in _ExistType stay set.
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
		// Returns before creating the shadow or animation controller when no mesh object is
		// loaded.
		if(_PartsController._MeshObject == null)
			return;

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0.0f);
		
		// Reuses an AnimationControllerBase already on the mesh, adding one only when missing.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, "hellhound_", "Characters/" + "Monster/Hellhound/Animation/");
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		// Set after the base call so these values win; height is 0.01 times _Scale, e.g. a scale
		// of 150 gives 1.5.
		_damageSoundPathKey = GetDamageSoundPathKey();

		_Height = 0.01f * _Scale;
	}
	
	/**
	  * @brief	피격사운드 리스트 키 반환인데..
	  */
	public static int GetDamageSoundPathKey()
	{
		// A fixed key that does not depend on the Boss bit.
		return 455400;
	}

	/**
	  * @brief 
	  */
	public override void InitStateMachine()
	{
		// The global state is set before any state is added.
		_StateMachine.SetGlobalState(new HellhoundGlobalState(this));

		HellhoundIdleState idleState = new HellhoundIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		HellhoundPatrolState patrolState = new HellhoundPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		// 공격 준비 상태
		HellhoundPrepareCombatState combatState = new HellhoundPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, combatState);

		// 위치로 이동 상태
		HellhoundMoveToPositionState move2PosState = new HellhoundMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, move2PosState);
		
		// Skill states are registered only when IsVaildSkillCode accepts the matching code; each
		// gets the skill info and the buffs GameUtil.GetBuffs builds from the same code in the
		// data table.
		if(true == IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			HellhoundSkillActionState state = new HellhoundSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state);
			
			state.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
		} 

		if(true == IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			HellhoundSkillAction2State state = new HellhoundSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state);
			state.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
		} 
		
		if(true == IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			HellhoundSkillAction3State state = new HellhoundSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, state);
			state.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
		}

		// 공격 딜레이 상태
		HellhoundAttackDelayState delayState = new HellhoundAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, delayState);

		// 피격 상태
		HellhoundDamagedState damagedState = new HellhoundDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		// 넉백 상태
		HellhoundKnockBackState knockbackState = new HellhoundKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockbackState);

		// 스턴 상태
		HellhoundStunState stunState = new HellhoundStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		// 제자리 복귀 상태
		HellhoundReturnToSpawnPosState returnState = new HellhoundReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnState);

		// 사망 상태
		HellhoundDieState dieState = new HellhoundDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

		// 다음 행동 생각 상태
		HellhoundNextActionThinkState nextActionThinkState = new HellhoundNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

		// 자기장에 잡혔을 때 상태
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

		// 몬스터의 추격 상태
		ObdeniaHellhoundChaseState chaseState = new ObdeniaHellhoundChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		// 우회 추격 상태 [AI 보강]
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

		// 방어구 파괴 상태 [몬스터 방어구]
		MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakedState);

		// Starts in ReadyOrder instead of Idle, and is called last so that every state, ReadyOrder
		// included, is registered first.
		ChangeState(Constants.ObjectState.ActorReadyOrder, true);
	}

	/**
	  * @brief	소멸 영역 비율 계산
	  */
	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	/**
	  * @brief	몬스터별로 맡은 스킬 번호에 따른 애니메이션 이름
	  */
	public override string GetSkillAnimationName(int skillNum)
	{
		// Clip names are fixed per skill number whatever the Boss bit says; skill 3 maps to an
		// idle-named clip, and any other number returns an empty string.
		string aniName = string.Empty;
		switch(skillNum)
		{
			case 1:
				aniName = "atk_001";
				break;
			case 2:
				aniName = "atk_002";
				break;
			case 3:
				aniName = "atk_idle_002";
				break;
		}

		return aniName;
	}
}
