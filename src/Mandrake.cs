/*
 * Runs the Mandrake monster. It does the base mesh setup, then adds a shadow and animation
 * controller, and takes effect keys from MandrakeEffect. Its state machine adds the two skill
 * states only when the data table holds a valid skill code for this monster's _ObjectCode. Each
 * skill state is given its skill info and the buff list read from that code. The remaining states
 * are registered before Idle is entered.
 */
using AssetBundles;

/**
 * 멘드레이크
 */
public class Mandrake : MonsterRootBase
{
	
	public Mandrake() {}

	#region function - base

	// 개체 고유의 가중치 효과경로키 받기[추상하면 복잡해지는 부분. 오버라이드로 처리]
	public override int GetEffectPathKey(string effectName)
	{
		// A result of 0 from the Mandrake table means the name is missing there, so the base
		// lookup is used.
		int iEffectKey = MandrakeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
		if (0 < iEffectKey)
		{
			return iEffectKey;
		}
		return base.GetEffectPathKey(effectName);
	}

	// 액터의 Awake함수[여기선 모든 컴포넌트와 데이터를 초기화화한다]
	protected override void Awake()
	{
		base.Awake();

		_IsLookAttacker = false;
	}

	// Ojbect타입 설정
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	// Start
	protected override void _Start()
	{
	}

	// 추가 기능[상태개별의 추가 컴포넌트 나 작동하지 않는 조건의 컴포넌트를 비활성화]
	public override void InitMeshObjectComponent()
	{
		// The base setup runs first; the shadow and animation controller are added only when a
		// mesh object exists.
		base.InitMeshObjectComponent();
		
		// 액터가 가진 캐릭터 정보에 따라서 그림자의 크기를 조절하고 싶다면
		// 그림자 매니저에서 만들어질 때의 파라미터를 전달할 수 있도록
		// 파라미터 조절 부분 수정을 요합니다.
		if(_PartsController._MeshObject == null)
            return;
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1f, 0f, Constants.ShadowType.Default);
		
		// Animation
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if(_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        // Loads clips named with the "mandrake_" prefix from the Mandrake animation folder.
        _AnimationController.Initialize(this, "mandrake_", "Characters/" + "Monster/Mandrake/Animation/");
	}

	// NavMeshAgent의 초기화 할 것들을 초기화
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		
		// Sets the navigation radius through GameUtil from a base value of 0.005.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	// 이동속도등의 셋팅
	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();

		// Height scales with _Scale; for example, a scale of 1.5 gives 0.015.
		_Height = 0.01f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455400;
	}
	
	// 상태머신 초기화[ 각각 독립적인 상태를 정의 하는 부분이므로 자유롭게 변경 해주세요!]
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new MandrakeGlobalState(this));
		
		MandrakeIdleState idleState = new MandrakeIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
		
		MandrakePatrolState patrolState = new MandrakePatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
		
		MandrakePrepareCombatState prepareCombatState = new MandrakePrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
		
		MandrakeMoveToPositionState moveToPositionState = new MandrakeMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
		
		MandrakeChaseState chaseState = new MandrakeChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
		
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		// 2016.10.11 스킬로 변경
		// 도 마구간 스킬 1 - 4에 들어갈액션 / 큰마구간에선 스킬 0 - 3에 해당
		// 스킬없는 큰마구간 몬스터의 경우 Tid가 0인 스킬미삽입.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code))
		{
			MandrakeSkillActionState attackState = new MandrakeSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, attackState);
			attackState.SetActionValue(new object[] { GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code),
				GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this) });
		}
		// Skill 2 maps to MandrakeSkillAction2State, the charge that plays animation number 2, and
		// is set up the same way from the skill2 code.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code))
		{
			MandrakeSkillAction2State attackState = new MandrakeSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, attackState);
			attackState.SetActionValue(new object[] { GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code),
				GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this) });
		}


		// Attack delay and skill delay states are registered whether or not any skill state was
		// added.
		MandrakeAttackDelayState attackDelayState = new MandrakeAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
		
		MandrakeRestState restState = new MandrakeRestState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorRest, restState);
		
		MandrakeDamagedState damagedState = new MandrakeDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
		
		MandrakeKnockBackState knockBackState = new MandrakeKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		
		MandrakeStunState stunState = new MandrakeStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		
		MandrakeReturnToSpawnPosState ReturnToSpawnPosState = new MandrakeReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, ReturnToSpawnPosState);
		
		MandrakeDieState dieState = new MandrakeDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		
		MandrakeNextActionThinkState nextActionState = new MandrakeNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionState);

		// 2014.03.27 상태 이상 상태 추가
		MonsterMagnetState MagnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, MagnetState);
		
		MonsterStoneState StoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, StoneState);
		
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
		
		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
		
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

		MonsterSkillDelayState skillDelayState = new MonsterSkillDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSkillDelay, skillDelayState);

		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		// This is the last registration, so the Idle change that follows finds every state in
		// place.
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

		// 2014.03.30 생성되어지는 기본 상태로 변경(추간할때마다 바꿔주면됨.)
		ChangeState(Constants.ObjectState.ActorIdle, true);
	}

	protected override float GetHpbarRatio()
	{
		return 0.3f;
	}

	// 2014.05.15 스킬모션명 가져오기
	public override string GetSkillAnimationName(int skillNum)
	{
		// The skill states pass 1 and 2, which give attack_001 and attack_003; any other number
		// gives an empty string.
		string animationName = string.Empty;
		
		switch(skillNum)
		{
		case 1:
			animationName = "attack_001";
			break;
		case 2:
			animationName = "attack_003";
			break;
		}
		return animationName;
	}

	// 요크때 사용되는 이펙트등을 부착시키기 위한 루트를 이름을 통해 찾는데 객체마다 다를 수 있기 때문에 개별적으로 오버라이드 한다.
	public override string GetYokeEffectRootName()
	{
		// The name of the bone used as the root for effect attachment.
		return "Bip01";
	}
	
	#endregion

}
