/*
 * Defines the Drake monster actor: it sets its size, height and sound key, resolves effect keys,
 * attaches a shadow and an animation controller to the mesh, and builds the state machine that the
 * Drake state classes run in. The shadow and elite effect start hidden, and the idle and start
 * states show them again. A skill state is registered only when the data table has a valid code
 * for that slot, and it receives the skill info and buffs for that code. The first state is Idle
 * when the actor has no direction, otherwise the Start entrance. GetIdleAnimationName can also
 * switch a boss or sub-boss into fury.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class Drake : MonsterRootBase
{
	public Drake()
	{
	}

	public override int GetEffectPathKey(string effectName)
	{
		// DrakeEffect is asked first and is told whether _ExistType carries the DrakeHalloween
		// mark; a result of zero or below falls through to the base lookup.
		int key = DrakeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ExistType.DrakeHalloween));
		if (0 < key)
			return key;
		return base.GetEffectPathKey(effectName);
	}

	public override float _Radius
	{ 
		// The reported radius comes from GameUtil with base value 0.016; the nav agent in
		// InitNavMeshAgent uses a separate base value of 0.005.
		get { return GameUtil.GetRadius(0.016f, this); }
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
		// The sound key is read through the static accessor, so callers without a Drake instance
		// get the same key.
		_damageSoundPathKey = GetDamageSoundPathKey();
		
		// Height scales linearly with _Scale: a scale of 2 gives 0.053.
		_Height = 0.0265f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		// Constant key returned for every Drake.
		return 455403;
	}

	protected override void SetTypes()
	{
		// 기본 이넘 삽입
		_ExistType |= ActorExistType.Normal;
		// The flags are OR-ed in, so any flags already set on _ExistType are kept.
		_ExistType |= ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Set after base initialisation, so this radius replaces whatever the base assigned.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object, the shadow, the elite effect and the animation controller setup
		// are all skipped.
		if (null == _PartsController._MeshObject) return;
		// The shadow is created hidden; the StartAni event in the start states and
		// DrakeIdleState.Enter turn it on again.
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2f);
		if (null != _Shadow)
			_Shadow.SetActive(false);

		// The elite effect stays hidden until DrakeIdleState.Enter shows it.
		if (null != _eliteEffect)
			_eliteEffect._RootObject.SetActive(false);

		// An existing controller on the mesh is reused, and one is added only if none is found;
		// both paths then initialise it with the "drake_" prefix and the Drake animation folder.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (null == _AnimationController)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, "drake_", "Characters/" + "Monster/Drake/Animation/");
	}

	public override void InitStateMachine()
	{
		// 글로벌 스테이트
		_StateMachine.SetGlobalState(new DrakeGlobalState(this));

		// 스폰 스테이트
		DrakeStartState startState = new DrakeStartState(this);
		// States are keyed by ObjectState, and the Drake state classes read and change the owner
		// through the reference passed to their constructors.
		_StateMachine.AddState(ObjectState.ActorStart, startState);
		
		// 대기 스테이트
		DrakeIdleState idleState = new DrakeIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idleState);

		// 전투준비 상테
		DrakePrepareCombatState prepareCombatState = new DrakePrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepareCombatState);

		// 이동 스테이트
		DrakeMoveToPositionState moveToPositionState = new DrakeMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition, moveToPositionState);

		// 줄추격 스테이트
		DrakeChaseState chaseState = new DrakeChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase, chaseState);

		// 우회 추적
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		// Detour chase uses the shared monster state; there is no Drake-specific version.
		_StateMachine.AddState(ObjectState.ActorDetourChase, detourChaseState);
		

		// 기본스킬
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			// Each skill action value is a two-element array: the skill info and the buffs that
			// GameUtil builds from the skill code stored in the data table. A slot whose code
			// fails IsVaildSkillCode gets no state at all.
			DrakeSkillActionState skillActionState = new DrakeSkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(new object[] { GetSkillInfo("monster_skill1_code"), 
															GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this) });
		}

		// 스킬 2
		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			DrakeSkillAction2State skillActionState = new DrakeSkillAction2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skillActionState);
			skillActionState.SetActionValue(new object[] { GetSkillInfo("monster_skill2_code"),
															GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this) });
		}

		// 스킬 3
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			DrakeSkillAction3State skillActionState = new DrakeSkillAction3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, skillActionState);
			skillActionState.SetActionValue(new object[] { GetSkillInfo("monster_skill3_code"), 
															GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this) });
		}

		// 스킬 4
		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			DrakeSkillAction4State skillActionState = new DrakeSkillAction4State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction4, skillActionState);
			skillActionState.SetActionValue(new object[] { GetSkillInfo("monster_skill4_code"), 
															GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this) });
		}

		// 공격 명령 딜레이
		DrakeAttackDelayState attackDelayState = new DrakeAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, attackDelayState);

		// 데미지 스테이트
		DrakeDamagedState damagedState = new DrakeDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, damagedState);
		
		// 넉백
		DrakeKnockBackState knockBackState = new DrakeKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);

		// 스턴
		DrakeStunState stunState = new DrakeStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, stunState);

		// 스폰 위치로 복귀 스테이트
		DrakeReturnToSpawnPosState returnToSpawnPositionState = new DrakeReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, returnToSpawnPositionState);

		// 죽음
		DrakeDieState dieState = new DrakeDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie, dieState);

		// 다음 행동상태 생각
		DrakeNextActionThinkState actionThinkState = new DrakeNextActionThinkState(this);
		_StateMachine.AddState(ObjectState.ActorNextActionThink, actionThinkState);

		// 자석 상태
		MonsterMagnetState MagnetState = new MonsterMagnetState(this);
		// The crowd-control states from here on are generic monster states.
		_StateMachine.AddState(ObjectState.ActorMagnet, MagnetState);

		// 돌상태
		MonsterStoneState StoneState = new MonsterStoneState(this);
		_StateMachine.AddState(ObjectState.ActorStone, StoneState);

		// 얼음상태
		MonsterFrozenState FrozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(ObjectState.ActorFrozen, FrozenState);

		// 공포상태
		MonsterFearState FearState = new MonsterFearState(this);
		_StateMachine.AddState(ObjectState.ActorFear, FearState);

		// 잠라상태
		MonsterSleepState SleepState = new MonsterSleepState(this);
		_StateMachine.AddState(ObjectState.ActorSleep, SleepState);

		// 방어구 파괴 상태
		MonsterArmorBreaked ArmorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(ObjectState.ActorArmorBreak, ArmorBreakState);

		// Every state is added before the first ChangeState. A Drake with no direction starts
		// idle, skipping the DrakeStartState entrance.
		if (IsNoDirection())
		{
			ChangeState(ObjectState.ActorIdle);
		}
		else
		{
			ChangeState(ObjectState.ActorStart);
		}
	}

	protected override float GetHpbarRatio()
    {
        // Fixed HP bar ratio of 0.7 for Drake.
        return 0.7f;
    }

	public override string GetIdleAnimationName()
	{
		// The sort type and the current stage are read on every call.
		int sortType = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "sort_type");
		int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;

		// A boss enters fury the first time its idle animation name is requested; _bFuryState
		// stops a repeat. ChangeFury is called on a new MonsterGlobalState built for this actor.
		if (!_bFuryState && (int)MonsterSortType.Boss == sortType)
		{
			_bFuryState = true;
			MonsterGlobalState globalState = new MonsterGlobalState(this);
			globalState.ChangeFury();
		}

		// Only on stage ML_4M0100M, a sub-boss also enters fury while the ObjectManager object has
		// no child named "MoonDrake_Elite"; while that child exists, nothing changes.
		if (stageCode == (int)MoonDefine.StageCode.ML_4M0100M && !_bFuryState)
		{
			var parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform.FindChild("MoonDrake_Elite");
			if (null == parent && (int)MonsterSortType.SubBoss == sortType)
			{
				_bFuryState = true;
				MonsterGlobalState globalState = new MonsterGlobalState(this);
				globalState.ChangeFury();
			}
		}
		// The idle clip is idle_001 whether or not fury was triggered.
		return ActorCommonAniName.idle_001.ToString();
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		string animationName = string.Empty;

		// Skill numbers 1 to 4 map to _atk01 to _atk04; any other number returns an empty string.
		switch (skillNum)
		{
			case 1:
				animationName = _atk01;
				break;
			case 2:
				animationName = _atk02;
				break;
			case 3:
				animationName = _atk03;
				break;
			case 4:
				animationName = _atk04;
				break;
		}

		return animationName;
	}
}
