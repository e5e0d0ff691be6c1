/*
 * Sets up the black orc shaman monster: its type flags, nav agent radius, body height, damage
 * sound, mesh shadow and animation binding, and its full state machine. Effect names resolve first
 * through BlackOrcShamanEffect, with a flag read from _ExistType choosing the boss key table, and
 * fall back to the base lookup when that returns 0. InitStateMachine registers the global handler
 * and each behavior state, adds skill states 1 to 4 only for skill codes the data table marks
 * valid, and then enters ActorIdle once every state is in place. Skill states ask
 * GetSkillAnimationName for their clip.
 */
using Constants;
using UnityEngine;

public class BlackOrcShaman : MonsterRootBase
{
	#region ObjectBase overrides

	public override int GetEffectPathKey(string effectName)
	{
		// IsMarked on _ExistType with 10 is passed as the boss flag, so the same effect name maps
		// to a different key for the boss variant.
		int effectKey = BlackOrcShamanEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		// 0 is the table's not-found value, so only a positive key is returned directly.
		if (0 < effectKey)
		{
			return effectKey;
		}

		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// OR-ing adds Normal and Monster while leaving any other bits already in _ExistType as they
	/// are.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Normal;
		_ExistType |= ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		// Base setup runs first so the radius assigned below replaces whatever it set.
		base.InitNavMeshAgent();

		_NavAgentController.radius = GameUtil.GetRadius(0.0069999998f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		// Set after base initialization so the base value is replaced with the shaman's damage
		// sound key.
		_damageSoundPathKey = GetDamageSoundPathKey();

		// Height scales with the actor: at _Scale 1 it is 0.0185, at _Scale 2 it is 0.037.
		_Height = 0.0185f * _Scale;
	}

	/// <summary>
	/// Static so BlackOrcShamanSound can put this key in its list without an instance.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455402;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object the shadow and animation controller setup are skipped, and
		// _AnimationController is not assigned here.
		if (_PartsController._MeshObject == null)
		{
			return;
		}

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.5f, 0f, Constants.ShadowType.Default);

		// Reuses an animation controller already on the mesh and adds one only when none is found.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}

		// Binds the controller to this actor with the orcshaman_ prefix and the shaman animation
		// folder path.
		_AnimationController.Initialize(this, "orcshaman_", "Characters/" + "Monster/blackorc_shaman/Animation/");
	}

	/// <summary>
	/// Each state is stored under its ObjectState key in this actor's machine.
	/// </summary>
	public override void InitStateMachine()
	{
		// 글로벌에 상태 추가
		_StateMachine.SetGlobalState(new BlackOrcShamanGlobalState(this));

		// 대기에 대한 상태 추가
		BlackOrcShamanIdleState idleState = new BlackOrcShamanIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idleState);

		// 패트롤에 대한 상태 추가
		BlackOrcShamanPatrolState patrolState = new BlackOrcShamanPatrolState(this);
		_StateMachine.AddState(ObjectState.ActorPatrol, patrolState);

		// 전투 준비에 대한 상태 추가
		BlackOrcShamanPrepareCombatState prepareCombatState = new BlackOrcShamanPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepareCombatState);

		// 쫒아가기에 대한 상태 추가
		BlackOrcShamanChaseState chaseState = new BlackOrcShamanChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase, chaseState);

		// 길돌아 쫒아가기에 대한 상태 추가
		MonsterDetourChaseState detourState = new MonsterDetourChaseState(this);
		// Detour chase uses the shared monster class, as do the Magnet, Stone, Frozen, Fear, Sleep
		// and armor break states further down.
		_StateMachine.AddState(ObjectState.ActorDetourChase, detourState);

		// 지정 위치까지 이동에 대한 상태 추가
		BlackOrcShamanMoveToPositionState moveToPosState = new BlackOrcShamanMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition, moveToPosState);

		// 도망가기에 대한 상태 추가
		BlackOrcShamanRunAwayState runAwayState = new BlackOrcShamanRunAwayState(this);
		_StateMachine.AddState(ObjectState.ActorRunAway, runAwayState);

		// 스킬1에 대한 상태 추가
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code") == true)
		{
			// Created only when the skill 1 column holds a valid code, so a shaman without skill 1
			// has no ActorSkillAction entry.
			BlackOrcShamanSkillActionState skillActiveState = new BlackOrcShamanSkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skillActiveState);
			// SetActionValue takes the skill info plus a buff list built from the same column's
			// value cast to int; skills 2 to 4 follow the same pattern.
			skillActiveState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		// 스킬2에 대한 상태 추가
		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code") == true)
		{
			BlackOrcShamanSkillAction2State skillAction2State = new BlackOrcShamanSkillAction2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		// 스킬3에 대한 상태 추가
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code") == true)
		{
			BlackOrcShamanSkillAction3State skillAction3State = new BlackOrcShamanSkillAction3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		// 스킬4에 대한 상태 추가
		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code") == true)
		{
			BlackOrcShamanSkillAction4State skillAction4State = new BlackOrcShamanSkillAction4State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction4, skillAction4State);
			skillAction4State.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}

		// 공격 딜레이에 대한 상태 추가
		BlackOrcShamanAttackDelayState attackDelayState = new BlackOrcShamanAttackDelayState(this);
		// BlackOrcShamanSkillAction3State switches to this key when its animation ends.
		_StateMachine.AddState(ObjectState.ActorAttackDelay, attackDelayState);

		// 피격에 대한 상태 추가
		BlackOrcShamanDamagedState damagedState = new BlackOrcShamanDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, damagedState);

		// 넉백에 대한 상태 추가
		BlackOrcShamanKnockBackState knockBackState = new BlackOrcShamanKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);

		// 스턴에 대한 상태 추가
		BlackOrcShamanStunState stunState = new BlackOrcShamanStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, stunState);

		// 생성 위치으로 돌아가기에 대한 상태 추가
		BlackOrcShamanReturnToSpawnPosState returnToSpawnPosState = new BlackOrcShamanReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, returnToSpawnPosState);

		// 사망에 대한 상태 추가
		BlackOrcShamanDieState dieState = new BlackOrcShamanDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie, dieState);

		// 다음 행동 결정에 대한 상태 추가
		BlackOrcShamanNextActionThinkState nextActionThinkState = new BlackOrcShamanNextActionThinkState(this);
		_StateMachine.AddState(ObjectState.ActorNextActionThink, nextActionThinkState);

		// Magnet에 대한 상태 추가
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(ObjectState.ActorMagnet, magnetState);

		// Stone에 대한 상태 추가
		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(ObjectState.ActorStone, stoneState);

		// 얼음에 대한 상태 추가
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(ObjectState.ActorFrozen, frozenState);

		// 공포에 대한 상태 추가
		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(ObjectState.ActorFear, fearState);

		// 수면에 대한 상태 추가
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(ObjectState.ActorSleep, sleepState);

		// 아머브레이크에 대한 상태 추가
		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreakState);

		// Entered only after every AddState call, so idle and the states it may change to are
		// already registered.
		ChangeState(ObjectState.ActorIdle);
	}

	protected override float GetHpbarRatio()
	{
		// Same constant 0.7 that the Obdenia minion returns.
		return 0.7f;
	}

	/// <summary>
	/// Skill numbers 1 and 2 map to _atk01 and _atk02, while 3 and 4 both map to _atk03; any other
	/// number gives an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string aniName = string.Empty;
		switch (skillNum)
		{
			case 1:
				aniName = _atk01;
				break;
			case 2:
				aniName = _atk02;
				break;
			case 3:
				aniName = _atk03;
				break;
			case 4:
				aniName = _atk03;
				break;
		}
		return aniName;
	}
	#endregion
}
