/*
 * Runs a monster that reuses the Mandrake animations and states but sets up its own renderers,
 * color fader, shadow and animation controller, and turns the damage it takes into points reported
 * to the daily dungeon manager. _Spawn attaches a base particle and, when the table's hit-reward
 * percent is positive, sets _IsHit and a point cap. After that, each TakeDamage first lets the
 * base apply the hit, then sends any newly earned points and spawns a damage or death particle.
 * Effect keys come from GoldMandrakeEffect first and fall back to the base class lookup.
 */
using UnityEngine;
using System.Collections.Generic;

using AssetBundles;

/**
 * 황금관이 마구간 전용 몬스터
 */
public class GoldMandrake : MonsterRootBase
{
	#region member field

	/// <summary>
	/// Cap on the points reported for this monster, set in _Spawn as 100 divided by the hit-reward
	/// percent with integer division: a percent of 20 gives 5, and a percent of 30 gives 3.
	/// </summary>
	private int _GetPointMax	= 0;
	/// <summary>
	/// Points already reported; CalcSendGetPoint sends only the part of the newly earned total that
	/// is above this value.
	/// </summary>
	private int _GetPoint		= 0;
	/// <summary>
	/// Set when the death point is reported, so it goes out at most once; later calls to
	/// UpdateKillPoint return before creating any particle.
	/// </summary>
	private bool _IsDeath		= false;

	/// <summary>
	/// True only when the hit-reward percent is positive. It gates all point reporting in
	/// TakeDamage, which also keeps the divisions by that percent away from zero.
	/// </summary>
	private bool _IsHit			= false;

	#endregion

	public GoldMandrake() {}

	#region function - base

	// 개체 고유의 가중치 효과경로키 받기[추상하면 복잡해지는 부분. 오버라이드로 처리]
	public override int GetEffectPathKey(string effectName)
	{
		// The Boss bit selects the boss table. A result of 0 means the name is not in that table,
		// so the base lookup is used instead.
		int iEffectKey = GoldMandrakeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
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
		// The Boss bit is not added here, so GetEffectPathKey uses the non-boss table, which is
		// the only one holding the base, damage and damage_die keys.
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
		// Without a mesh object nothing below is set up, because every later step works on that
		// object.
		if(_PartsController._MeshObject == null)
            return;
        _AnimationMoving = _PartsController._MeshObject.GetComponent<AnimationMoving>();
        if(_AnimationMoving == null)
            _AnimationMoving = _PartsController._MeshObject.AddComponent<AnimationMoving>();
        _AnimationMoving._owner = this;
		
		// Collects every renderer, inactive ones included, except those on objects with a
		// ParticleSystem. Each material that has _Color is reset to opaque white.
		_DefaultRenderers = new List<Renderer>();
		Renderer[] renderers = _PartsController._MeshObject.GetComponentsInChildren<Renderer>(true);
		if (renderers != null){
			for (int i = 0; i < renderers.Length; ++i){				
				// 뼈대에 달린 무기류를 제외하기 위해, 파티클 시스템이 있는 것은 제외
				if (renderers[i].GetComponent<ParticleSystem>() != null) continue;
				_DefaultRenderers.Add(renderers[i]);
				for (int j = 0; j < renderers[i].materials.Length; j++){
					if (renderers[i].materials[j].HasProperty("_Color"))
						renderers[i].materials[j].color = new Color(1f, 1f, 1f, 1f); // 컬러 초기화
				}
			}
		}

		// Both fader fields refer to the same single instance built on the mesh object.
		_OriColorFader = _ColorFader = new ColorFader(_PartsController._MeshObject);

		// 액터가 가진 캐릭터 정보에 따라서 그림자의 크기를 조절하고 싶다면
		// 그림자 매니저에서 만들어질 때의 파라미터를 전달할 수 있도록
		// 파라미터 조절 부분 수정을 요합니다.
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1f, 0f, Constants.ShadowType.Default);
		
		// Animation
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if(_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        // Uses the same "mandrake_" prefix and animation folder as Mandrake, so the two monsters
        // share clips.
        _AnimationController.Initialize(this, "mandrake_", "Characters/" + "Monster/Mandrake/Animation/");
	}

	// NavMeshAgent의 초기화 할 것들을 초기화
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	// 이동속도등의 셋팅
	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();

		// Height scales with _Scale; for example, a scale of 2 gives 0.02.
		_Height = 0.01f * _Scale;
	}

	/// <summary>
	/// Fixed damage sound key. The same value appears in Mandrake and at the end of the
	/// MandrakeSound list.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455400;
	}

	// 상태머신 초기화[ 각각 독립적인 상태를 정의 하는 부분이므로 자유롭게 변경 해주세요!]
	public override void InitStateMachine()
	{
		// The global state is registered first, then each state under its ObjectState key. Unlike
		// Mandrake, no skill, attack-delay or skill-delay states are added, and RunAway is added.
		// Idle is entered only after all states are registered.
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

		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

		MonsterRunAwayState runAwayState = new MonsterRunAwayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorRunAway, runAwayState);
		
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
		// Skill numbers other than 1 and 2 return an empty string.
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
		return "Bip01";
	}

	public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
	{
		// The base applies the damage first, so UpdatePoint and UpdateKillPoint read the HP after
		// this hit.
		base.TakeDamage(buffEvent, effect);
		
		if (_IsHit)
		{
			UpdatePoint();
			UpdateKillPoint();
		}
	}

	protected override void _Spawn()
	{
        base._Spawn();

		// IngameScene InstantiatedEnemy 에서 fire 시키기 때문에 Start 에서 실행 X
		SimpleParticle base_particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
			GetEffectPathKey("base"),
			Constants.AssetCacheType.AssetBundleCacheAutoDelete,
			_PartsController._MeshObject.transform
		);

		// Lifts the particle to a local height of 0.0035 under the mesh. UpdateKillPoint uses the
		// same offset.
		Vector3 pos = base_particle.transform.localPosition;
		pos.y = 0.0035f;
		base_particle.transform.localPosition = pos;
		// ~IngameScene InstantiatedEnemy 에서 fire 시키기 때문에 Start 에서 실행 X

		int rewardHitPer = GetRewardHitPer();
		_IsHit = rewardHitPer > 0 ? true : false;

		if (_IsHit)
		{
			// Computed only when the percent is positive, which avoids dividing by zero; _GetPoint
			// restarts at 0 for each spawn.
			_GetPointMax = 100 / rewardHitPer;
			_GetPoint = 0;
		}
	}

	#endregion

	#region function

	/// <summary>
	/// Sends only a positive increase and adds exactly what was sent to _GetPoint, so the total
	/// reported never goes over the cap.
	/// </summary>
	private void UpdatePoint()
	{
		int sendPoint = CalcSendGetPoint();
		if (sendPoint <= 0)
		{
			return;
		}

		SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.AddSpecialMonsterHealthPoint(sendPoint);
		_GetPoint += sendPoint;
	}

	/// <summary>
	/// On the first call with HP at or below zero, reports one dead point and plays damage_die.
	/// Otherwise it plays the damage particle at the same lifted height.
	/// </summary>
	private void UpdateKillPoint()
	{
		if (_IsDeath)
		{
			return;
		}

		SimpleParticle particle = null;

		if (_CurrentHp <= 0)
		{
			SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.AddSpecialMonsterDeadPoint();
			_IsDeath = true;

			particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
				GetEffectPathKey("damage_die"),
				Constants.AssetCacheType.AssetBundleCacheAutoDelete,
				_PartsController._MeshObject.transform
			);
		}
		else
		{
			particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
				GetEffectPathKey("damage"),
				Constants.AssetCacheType.AssetBundleCacheAutoDelete,
				_PartsController._MeshObject.transform
			);
		}
		
		Vector3 pos = particle.transform.localPosition;
		pos.y = 0.0035f;
		particle.transform.localPosition = pos;
	}

	/// <summary>
	/// Read from the manager's table on every call; CalcSendGetPoint reads it again for its own
	/// division.
	/// </summary>
	private int GetRewardHitPer()
	{
		return SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.SpecialMonsterHitRewardHp;
	}

	/// <summary>
	/// Converts the lost HP percent into points. Example: hpPer 65 and a percent of 10 give
	/// totalDamagePer 35 and point 3. With _GetPoint at 1, it sends 2.
	/// </summary>
	private int CalcSendGetPoint()
	{
		// Once the cap is reached, no more points are sent.
		if (_GetPoint >= _GetPointMax)
		{
			return 0;
		}

		int hpPer = (int)((_CurrentHp / _MaxHp) * 100);
		int totalDamagePer = 100 - hpPer;
		int point = totalDamagePer / GetRewardHitPer();

		// Nothing new has been earned since the last report.
		if (point <= _GetPoint)
		{
			return 0;
		}

		int sendPoint = point - _GetPoint;
		// Clamps so the reported total ends exactly at the cap. Example: with cap 3, _GetPoint 2
		// and point 5, it sends 1.
		if (_GetPoint + sendPoint > _GetPointMax)
		{
			sendPoint = _GetPointMax - _GetPoint;
		}

		return sendPoint;
	}

	#endregion
}
