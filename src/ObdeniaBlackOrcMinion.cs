/*
 * Sets up the Obdenia variant of the black orc minion: type flags, nav radius, height, damage
 * sound, mesh shadow and animation binding, a static create helper, and its state machine. Effect
 * names resolve through BlackOrcMinionEffect with a boss flag read from _ExistType, falling back
 * to the base lookup on 0. The state machine mixes black orc minion states with Obdenia chase and
 * ready-order states, adds skill states 1 to 3 only for valid skill codes, and enters ActorIdle
 * after all are registered.
 */
using Constants;
using UnityEngine;

public class ObdeniaBlackOrcMinion:ObdeniaMonsterRootBase
{
	public int attackCount;

	public override int GetEffectPathKey(string effectName)
	{
		// A positive key from the minion table is returned; 0 means the name is not listed and the
		// base lookup decides.
		int effectKey = BlackOrcMinionEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		if (0 < effectKey)
		{
			return effectKey;
		}

		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// Passes all four arguments to ObjectBase.Create and returns its result typed as this class.
	/// </summary>
	public static ObdeniaBlackOrcMinion create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
	{
		ObdeniaBlackOrcMinion obj = ObjectBase.Create<ObdeniaBlackOrcMinion>(objectName, parent, localPosition, localScale);
		return obj;
	}

	#region ObjectBase overrides

	/// <summary>
	/// Overridden without calling base, so this method ORs only Normal and Monster into _ExistType.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Normal;
		_ExistType |= ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		// Base setup runs first; the radius computed from 0.01 afterwards replaces its value.
		base.InitNavMeshAgent();

		_NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		// Replaces the base damage sound key with this minion's key.
		_damageSoundPathKey = GetDamageSoundPathKey();

		// Height follows scale: _Scale 1 gives about 0.025 and _Scale 2 about 0.05;
		// BlackOrcMinionStunState lifts its stun effect by this value.
		_Height = 0.024999999f * _Scale;
	}

	/// <summary>
	/// Returns the same key as BlackOrcShaman.GetDamageSoundPathKey.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455402;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// No mesh object means no shadow or animation controller is set up here.
		if (_PartsController._MeshObject == null)
		{
			return;
		}

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.5f, 0f, Constants.ShadowType.Default);

		// Reuses an existing controller component and adds one only when the mesh has none.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}

		// Binds animations with the orc_ prefix and the minion animation folder.
		_AnimationController.Initialize(this, "orc_", "Characters/" + "Monster/blackorc_minion/Animation/");
	}

	/// <summary>
	/// Chase and ready-order use Obdenia monster classes; detour chase and the Magnet, Stone,
	/// Frozen, Fear, Sleep and armor break states use shared monster classes.
	/// </summary>
	public override void InitStateMachine()
	{
		// 글로벌에 상태 추가
		_StateMachine.SetGlobalState(new BlackOrcMinionGlobalState(this));

		// 대기에 대한 상태 추가
		BlackOrcMinionIdleState idleState = new BlackOrcMinionIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idleState);

		// 패트롤에 대한 상태 추가
		BlackOrcMinionPatrolState patrolState = new BlackOrcMinionPatrolState(this);
		_StateMachine.AddState(ObjectState.ActorPatrol, patrolState);

		// 전투 준비에 대한 상태 추가
		BlackOrcMinionPrepareCombatState prepareCombatState = new BlackOrcMinionPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepareCombatState);

		// 지정 위치까지 이동에 대한 상태 추가
		BlackOrcMinionMoveToPositionState moveToPosState = new BlackOrcMinionMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition, moveToPosState);

		// 다음 행동 결정에 대한 상태 추가
		BlackOrcMinionNextActionThinkState nextActionThinkState = new BlackOrcMinionNextActionThinkState(this);
		// BlackOrcMinionDamageRecoveryState changes to this key once its recovery clip finishes.
		_StateMachine.AddState(ObjectState.ActorNextActionThink, nextActionThinkState);

		// 스킬1에 대한 상태 추가
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code") == true)
		{
			// Created only when the column holds a valid code; the buff list comes from the same
			// column's value cast to int, and skills 2 and 3 follow the same pattern.
			BlackOrcMinionSkillActionState skillActiveState = new BlackOrcMinionSkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skillActiveState);
			skillActiveState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		// 스킬2에 대한 상태 추가
		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code") == true)
		{
			BlackOrcMinionSkillAction2State skillAction2State = new BlackOrcMinionSkillAction2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		// 스킬3에 대한 상태 추가
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code") == true)
		{
			BlackOrcMinionSkillAction3State skillAction3State = new BlackOrcMinionSkillAction3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		// 공격 딜레이에 대한 상태 추가
		BlackOrcMinionAttackDelayState attackDelayState = new BlackOrcMinionAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, attackDelayState);

		// 피격에 대한 상태 추가
		BlackOrcMinionDamagedState damagedState = new BlackOrcMinionDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, damagedState);

		// 스턴 복구에 대한 상태 추가
		BlackOrcMinionDamageRecoveryState DamageRecoveryState = new BlackOrcMinionDamageRecoveryState(this);
		// Plays the recovery clip once, then changes to ActorNextActionThink.
		_StateMachine.AddState(ObjectState.ActorDamageRecovery, DamageRecoveryState);

		// 생성 위치으로 돌아가기에 대한 상태 추가
		BlackOrcMinionReturnToSpawnPosState returnToSpawnPosState = new BlackOrcMinionReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, returnToSpawnPosState);

		// 스턴에 대한 상태 추가
		BlackOrcMinionStunState stunState = new BlackOrcMinionStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, stunState);

		// 넉백에 대한 상태 추가
		BlackOrcMinionKnockBackState knockBackState = new BlackOrcMinionKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);

		// 사망에 대한 상태 추가
		BlackOrcMinionDieState dieState = new BlackOrcMinionDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie, dieState);

		// Magnet에 대한 상태 추가
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(ObjectState.ActorMagnet, magnetState);

		// Stone에 대한 상태 추가
		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(ObjectState.ActorStone, stoneState);

		// Freeze에 대한 상태 추가
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(ObjectState.ActorFrozen, frozenState);

		// 공포에 대한 상태 추가
		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(ObjectState.ActorFear, fearState);

		// 수면에 대한 상태 추가
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(ObjectState.ActorSleep, sleepState);

		// 쫒아가기에 대한 상태 추가
		ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase, chaseState);

		// 길돌아 쫒아가기에 대한 상태 추가
		MonsterDetourChaseState detourState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(ObjectState.ActorDetourChase, detourState);

		// Ready 대한 상태 추가
		ObdeniaMonsterReadyOrderState readyState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(ObjectState.ActorReadyOrder, readyState);

		// 아머브레이크에 대한 상태 추가
		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreakState);

		// Changed to idle only after every state is added.
		ChangeState(ObjectState.ActorIdle);
	}

	protected override float GetHpbarRatio()
	{
		// 블랙오크 미니언 모델링 높이 400 추가 속성
		return 0.7f;
	}

	/// <summary>
	/// Maps skill numbers 1 to 3 to the fixed clip names attack_001 to attack_003; any other number
	/// gives an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string aniName = string.Empty;
		switch (skillNum)
		{
			case 1:
				aniName = "attack_001";
				break;
			case 2:
				aniName = "attack_002";
				break;
			case 3:
				aniName = "attack_003";
				break;
		}
		return aniName;
	}

	/// <summary>
	/// Returns the fixed root name Bip01.
	/// </summary>
	public override string GetYokeEffectRootName()
	{
		return "Bip01";
	}
	#endregion
}
