/*
 * Builds and runs NPC monsters on top of Actor. SetObjectCode drives setup: Preset picks the stat
 * row, and InitActorParameter then reads the level and every stat, the scale, the size, the armor
 * and the tactics from the data table, so Preset must run first. Each frame, Update counts down
 * the observation delay, advances the reward multipliers and ticks the armor. TakeDamage records
 * HP before the hit, then the base class routes it on to TakeDamageProcess, which handles scoring,
 * threat, combo and kill counts by scene. The armor callbacks registered at init switch
 * resistances, super armor and the boss HP bar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//! NPC 몬스터의 공통 부분을 처리하는 클래스.
public class NpcRootBase : Actor
{
	//! 몬스터 이름을 긴급 사용을 위한 구조.
	private static Dictionary<string, int> nameTestDic;

	//! 죽었을 때 실행할 이벤트(보스 몬스터 작동시 사용.)
	public System.Action _DieEvent = null;

	//! 몬스터의 성향들.
	public List<NpcTactic> _Tactics = new List<NpcTactic>();

	//! 몬스터 주변의 영향을 주는 효과들.
	public List<SimpleEffect> _additoryEffects = new List<SimpleEffect>();

	//! 몬스터 드랍 배率 값들.
	public Dictionary<string, Constants.NpcCalculateValus> _NpcCalculateValus = new Dictionary<string, Constants.NpcCalculateValus>();

	//! 뛸랜듯 말랜듯할 경우 켜지는 플래그. 뛰는 몬스터 일때만 처리(단체로 뛰냐, 각개전투로 뛰냐의 차이)
	public bool _DirectionTrigger; 

	//! UI 상에 출력되는 체력바.
	public UICtnHpBarBase _UIHpbar { get; protected set; }

	//! 등장 직후 봐주기 지연 시간.
	protected float _observationDelay = 0.5f;

	//! 스탯 데이터 테이블 코드.
	protected int _statDataTableCode;

	//! 드랍 카테고리.
	public int _DropCategory 
	{
		get; 
		protected set; 
	}
	public bool _IsLookAttacker { get; set; }

	//! HP just before the hit being processed; TakeDamageProcess runs after HP is lowered.
	protected float _hpBeforeHit;

	//! NPC가 TRAP에 의해 강제이동 구속을 받지 않는지 여부
	public bool _IsIgnoreMovingDebuff { get; protected set; }
	
	//! NPC가 플레이어 추격시 경로계산(LookAt 호출) 갱신 주기
	public float _ChasePathResetCycle { get; protected set; }

	/// <summary>
	/// In BeatenEffect, a true value makes the hit flash keep the red channel at 1 instead of using
	/// the grey flash ratio. SetObjectCode resets it to false.
	/// </summary>
	public bool _bFuryState;  //! 분노 상태 체크  ( true = 분노변경  , false = 현재 기본)
	/// <summary>
	/// Read from the change_ment_code column of the stat row in both InitNpcParameter and
	/// SetObjectCode.
	/// </summary>
	public int _furyMentCode; // !<분노 상태시 멘트 코드
	/// <summary>
	/// Max HP times a rate; for example, max HP 20000 at rate 0.25 gives 5000. SetObjectCode resets
	/// it to 0 after InitNpcParameter has set it, and sets it again only if change_value is above
	/// 0.
	/// </summary>
	public float _changeFuryHp; //! 분노 상태로 변경되는 체력

    //! 체력바 종류. 일반,보스..
    public int _hpBarCategory;

    //! 말풍선.
    private static readonly string[] _bubbleMentKeys = new string[] { "bubble_ment_code1", "bubble_ment_code2", "bubble_ment_code3", "bubble_ment_code4" };

	//! 말풍선 멘트 코드 목록. 없으면 null.
	public List<int> BubbleMentCodes
	{
		// Re-reads the table and builds a new list on every access. A column that is missing, or
		// that holds a value of 0 or less, is skipped; for example, values 0, 501, missing and 0
		// give a list holding only 501. It returns null rather than an empty list when nothing
		// qualifies.
		get
		{
			List<int> codes = null;
			for (int i = 0; i < _bubbleMentKeys.Length; i++) {
				int code = 0;
				// HasData is checked first, so a missing column leaves the code at 0 instead of
				// casting a missing value.
				if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ObjectCode, _bubbleMentKeys[i])) {
					code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, _bubbleMentKeys[i]);
				}

				if (code > 0) {
					if (codes == null) {
						codes = new List<int>();
					}
					codes.Add(code);
				}
			}
			return codes;
		}
	}

	/// <summary>
	/// 패트롤 지점을 반환한다.
	/// </summary>
	/// <param name="owner">패트롤할 NPC 객체.</param>
	/// <param name="radius">패트롤 반경.</param>
	/// <returns>패트롤 지점.</returns>
	public static Vector3 GetSpawnPos (NpcRootBase owner, float radius)
	{
		// Returns a point on the line from the spawn position toward the owner's current position.
		// A radius no larger than the owner's own _Radius short-cuts to a point 0.01 units ahead,
		// and radius is used for nothing else.
		if (radius <= owner._Radius) {
			// radius 값이 너무 작으면 그 자리에서 멈춰있는 문제가 있어서 이 경우에는 그냥 바로 앞의 위치로 반환.
			return owner.transform.position + (owner.transform.forward * 0.01f);
		}

		// This stays the fallback when none of the 100 tries gets a path from CalculatePath.
		Vector3 result = owner.transform.position;

		for (int i = 0; i < 100; i++) {
			// Each try picks a random distance between half and all of the owner's current
			// distance from spawn. For example, 10 units away gives a target 5 to 10 units out
			// from spawn, toward the owner. An owner standing on its spawn gets a zero vector, so
			// the target is the spawn itself.
			Vector3 dir = (owner.transform.position - owner._SpawnPosition).normalized;
			float dist = Vector3.Distance(owner.transform.position, owner._SpawnPosition);
			Vector3 toTargetDir = dir * UnityEngine.Random.Range(dist * 0.5f, dist);
			Vector3 target = owner._SpawnPosition + toTargetDir;

			NavMeshPath navPath = new NavMeshPath();
			// Only the NavMesh areas in the agent's walkableMask count. The first target that gets
			// a path from spawn is kept.
			if (NavMesh.CalculatePath(owner._SpawnPosition, target, owner._NavAgentController.walkableMask, navPath)) {
				result = target;
				break;
			}
		}

		return result;		
	}

	/// <summary>
	/// 난이도에 맞는 스탯 데이터 테이블 코드를 설정한다.
	/// </summary>
	protected void Preset ()
	{
		// Traps skip difficulty selection entirely; GetStatDataTableCode also reports 0 for them.
		TrapBase trap = this as TrapBase;
		if (trap != null) {
			// 트랩 오브젝트들의 경우...
			return;
		}

		// The hard row is used only when hard mode is on and the current scene is Field. Hard mode
		// in any other scene falls back to the easy row.
		if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode && 
			SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field) {
			_statDataTableCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (_ObjectCode, "hard_data_code");
		} else {
			_statDataTableCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (_ObjectCode, "easy_data_code");

			// A single easy-mode row code is swapped for another before any stat is read from it;
			// all other codes pass through unchanged.
			if (_statDataTableCode == 413044901) {
				_statDataTableCode = 413044801;
			}
		}
	}

	/// <summary>
	/// 체력바를 생성한다.
	/// </summary>
	protected void CreateHpBar ()
	{
		// Only categories 1 and 5 queue a bar here, through AsyncCreateManager, placed by _Height
		// and GetHpbarRatio. Boss categories are built later by RefreshHpBar. _Spawn calls this.
		_hpBarCategory = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (_ObjectCode, "hpbar_type");
		switch (_hpBarCategory) {
		case 1: // 일반 몹 체력바
		case 5:
			SingletonGameObjectBase<AsyncCreateManager>.Instance.AddHpbar(this, _Height, GetHpbarRatio());
			break;
		}
	}
	
	#region implemented abstract members of ActorRoot

	/// <summary>
	/// All three conditions must hold: combat not locked, the observation delay used up, and at
	/// least one entry in the threat list. A null threat list counts as no threat.
	/// </summary>
	public override bool _IsAbleCombat {
		get {
			// 봐주기 지연 시간이 끌난 다음, 등장 연출을 모두 완료해야만 전투 가능하다.
			if (_isLockCombat) {
				return false;
			}

			if (_observationDelay <= 0 && _ThreatLevelList != null && _ThreatLevelList.Count > 0) {
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake ()
	{
		// base.Awake runs first, so everything created below exists before the NPC's own setup
		// runs.
		base.Awake ();

		_StatusRenewal = new ObjectStatusRenewal(this);
		// The position at Awake becomes the spawn point that Reset, _Spawn and GetSpawnPos return
		// to.
		_SpawnPosition = this.transform.position;

		_PartsController = new MonsterActorPartsController (
			this, 
			CompletePartsControllerProcess, 
			RemovePartsControllerComponent
		);

		_ObjectAudioController = new ObjectAudioController(this);
		_DirectionController = new ObjectDirectionController(this);

		InitInterectionController ();

		_IsLookAttacker = false;

        // BeatenEffect reuses these slots. Slot 0 holds the damage effect, and slots 1, 2 and 3
        // hold the wizard, critical and normal hit effects.
        _beatenEffects = new GameObject[5];

        _IsIgnoreMovingDebuff = false;
	}
	
	protected override void Update ()
	{
		// No countdown, multiplier or armor tick runs until creation is complete and the object is
		// active.
		if (!_IsCompleteCreate || !_IsActive) {
			return;
		}

		base.Update ();

		// 등장한 직후 봐주기 지연 처리.
		if (_observationDelay > 0) {
			// This can go slightly below 0 on the last frame; every check uses > 0 or <= 0, so
			// that does no harm.
			_observationDelay -= Time.deltaTime;
		}

		// 보상 배율 처리.
		Dictionary<string, Constants.NpcCalculateValus>.Enumerator enumerator = _NpcCalculateValus.GetEnumerator();
		while (enumerator.MoveNext()) {
			enumerator.Current.Value.Calculate(Time.deltaTime);
		}

        // Advances the armor by the same frame time each frame.
        armor.Update(Time.deltaTime);
	}
	
	private void Start ()
	{
		// 오브젝트 초기화.
		_Start ();
	}
	#endregion

	/// <summary>
	/// 리셋한다. MP, 상태, 위치 등.
	/// </summary>
	public override void Reset ()
	{
		// 체력 채우기.
		_CurrentHp = _MaxHp;
		_CurrentMp = _MaxMp;

		// 초기 위치로 이동.
		this.transform.position = _SpawnPosition;

		// 사망 상태에 있다면 부활시키기.
		if (_StateMachine != null) {
			// The ChangeState override ignores every request while the current key is ActorDie. So
			// the Idle change below takes effect only if ResurrectionObject has moved the state
			// machine out of the die state.
			var dieState = _StateMachine.GetState(Constants.ObjectState.ActorDie);
			if (_StateMachine._CurrentState == dieState) {
				SingletonGameObjectBase<ObjectManager>.Instance.ResurrectionObject(this);
			}
			ChangeState(Constants.ObjectState.ActorIdle, true);
		}
	}
	
	public override void SetObjectCode (int code)
	{
		// Order matters here. Preset chooses _statDataTableCode, and InitActorParameter then reads
		// level, stats, scale, size, armor and tactics using that code.
		_ObjectCode = code;
        this.Preset();
        this.InitActorParameter();
		_IsSetParameter = true;
		// The fury values set by InitNpcParameter are cleared here and recomputed below only from
		// the stat row. If the code is 0 or missing from the table, both stay 0, although
		// _IsSetParameter is already true.
		_bFuryState = false;
		_changeFuryHp = 0;
		_furyMentCode = 0;
		if( _statDataTableCode != 0 )
		{
			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_statDataTableCode) == false)
			{
				return;
			}

			float use_per = 0;
			// ## 변화시 확률
			use_per = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _statDataTableCode , "change_value" );
			// change_value is a fraction of max HP; a value of 0 or below leaves _changeFuryHp at
			// 0.
			if( use_per > 0 )
			{
				_changeFuryHp = this._MaxHp * use_per;
			}

			_furyMentCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _statDataTableCode , "change_ment_code" );
		}
	}
	
	protected override void SetForceGroup ()
	{
		// SightObservation uses the hostile group to find targets, and AppriseDamaged uses the own
		// group to find allies.
		_ForceGroup = Constants.ForceGroupType.Npc;
		_HostileForceGroup = Constants.ForceGroupType.Player;
	}
	
	/// <summary>
	/// 오브젝트의 행동 패턴(성향)을 설정한다.
	/// </summary>
	/// <param name="pathKey">패스 키.</param>
	protected void SetTactic (int pathKey)
	{
		// A key of 0 or less means no tactics, and the current _Tactics list is left as it is.
		if (pathKey <= 0) {
			return;
		}

		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDynamicStageZoneAsset(pathKey);
		// The bundle loads asynchronously, so _Tactics is replaced only later, inside this
		// callback.
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(pathKey, () =>
			{
				// Unity's overloaded equality makes a destroyed NPC compare equal to null, so a
				// callback arriving after destruction does nothing.
				if (this != null) {
					GameObject tacticObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, "AssetBundleNoCache", true) as GameObject;
					if (tacticObject != null) {
						GameObject obj = tacticObject as GameObject;
						TacticSet tacticSet = obj.GetComponent<TacticSet> ();
						if (tacticSet != null && tacticSet.monsterTactic != null) {
							// A new list replaces the old one rather than adding to it. Every
							// entry is added before any Init runs, so each tactic's Init sees the
							// full list.
							_Tactics = new List<NpcTactic>();

							for (int i = 0, max = tacticSet.monsterTactic.Count; i < max; i++) {
								_Tactics.Add(tacticSet.monsterTactic[i]);
							}

							for (int i = 0, max = _Tactics.Count; i < max; i++) {
								_Tactics[i].Init(this);
							}
						}

						// The loaded object is destroyed after the copy, and also when it has no
						// TacticSet; in that case the previous _Tactics are kept.
						SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(obj, 0f);
					}
				}
			});
	}

	/// <summary>
	/// 몬스터 정보 코드를 가져온다.
	/// </summary>
	/// <returns>몬스터 정보 코드.</returns>
	public int GetStatDataTableCode() {
		// Traps always report 0, matching Preset, which leaves their stat code unset.
		var trapObj = this as TrapBase;
		if (trapObj != null) {
			return 0;
		}

		return _statDataTableCode;
	}

	/// <summary>
	/// 시야 내에 있는 적대 오브젝트들을 위협 대상으로 등록한다.
	/// </summary>
	public override void SightObservation ()
	{
		// During the post-spawn delay, nobody is registered as a threat.
		if (_observationDelay > 0) {
			return;
		}

		// Searches the full 360 degrees, within _NotifySight, for objects of the hostile force
		// group.
		List<ObjectBase> list = 
			SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(
			this,
			_NotifySight, 
			_HostileForceGroup, 
			360, 
            0.1f,
            Constants.ObjectType.All,
            true);

		for (int i = 0, max = list.Count; i < max; i++) {
            if (!list[i].isActiveAndEnabled) {
                continue;
            }

			// Only Actors are checked for death; other objects in the list are registered whenever
			// they are active and enabled.
			Actor actor = list[i] as Actor;
            if (actor != null && actor._IsDie) {
                continue;
            }

			// Sight adds a threat of 0. Damage later adds threat through SetThreat in
			// TakeDamageProcess.
			SetThreat(list[i], 0, true);
		}
	}

	/// <summary>
	/// 전투를 종료한다.
	/// </summary>
	public override void EndCombat ()
	{
		base.EndCombat ();
		// Clears any vision buff once combat ends.
		SetStatusBuffValue(ObjectStatusType.Buff_Vision, 0);
	}

	/// <summary>
	/// 소환시 Spawn 위치로 이동. 그리고 회전.
	/// </summary>
	protected override void _Spawn ()
	{
        // base._Spawn runs before the HP bar and effect, and the snap to the spawn pose comes
        // last.
        base._Spawn();

        CreateHpBar();

        if (_IsPlaySpawnEffect)
        {
            Vector3 viewPos = SingletonBase<CameraManager>.Instance._mainCamera._camera.WorldToViewportPoint(transform.position);
            // The effect plays only when the NPC is in view: viewport x and y both inside [0, 1]
            // and z > 0, meaning in front of the camera.
            if (viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1 && viewPos.z > 0)
            {
                // The default effect code covers Small and Undefined; Medium, Large and SuperLarge
                // replace it.
                int codeForEffect = 550110;
                switch (_SizeType)
                {
                    case Constants.ActorSizeType.Medium:
                        codeForEffect = 550112;
                        break;

                    case Constants.ActorSizeType.Large:
                    case Constants.ActorSizeType.SuperLarge:
                        codeForEffect = 550111;
                        break;
                }

                SimpleParticle particle =
                    SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(codeForEffect,
                                                                                    "AssetBundleCacheAutoDelete",
                                                                                    transform.position,
                                                                                    transform.rotation);

                // The particle is scaled to 1.2 times the NPC height; for example, a height of 2
                // gives 2.4.
                float particleNormalizationFactor = _Height;
                SingletonGameObjectBase<ParticleManager>.Instance.ChangeParticleSize(particle.transform,
                                                                                    particleNormalizationFactor + particleNormalizationFactor * 0.2f);

                SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode(), 1);
            }
        }
		// 초기 위치로 이동 및 회전.
		this.transform.position = _SpawnPosition;
		// Position and rotation are reset after the particle is created, so the particle uses the
		// position from before the snap.
		transform.rotation = _SpawnRotation;
	}

	/// <summary>
	/// 정해진 타겟을 추적 한다.
	/// </summary>
	/// <param name="target">옵젝트 타겟.</param>
	/// <param name="speed">추적 속도.</param>
	public void RotationTrace (ObjectBase target, float speed = 48.5f)
	{
		if (target != null) {
			// Angles of 180 or more are moved into the negative range; for example, 270 becomes
			// -90, which turns the NPC in the negative direction. An angle of exactly 0 still
			// turns in the positive direction.
			float angle = GameUtil.ContAngle (transform.forward, (target.transform.position - transform.position).normalized);

			if (angle >= 180) {
				angle -= 360;
			}

			int contranspect = 1;

			if (angle < 0) {
				contranspect = -1;
			}

			// The turn is speed times frame time, in degrees around Y, with no clamp to the
			// remaining angle; the default of 48.5 at 60 fps is about 0.81 degrees per frame.
			transform.rotation *= Quaternion.Euler (new Vector3 (0, contranspect * speed * Time.deltaTime, 0));
		}
	}

	/// <summary>
	/// 플레이 순서를 정해주기 위해서 타입을 반환합니다. 
	/// </summary>
	/// <returns>The playing order.</returns>
	public virtual bool IsPlayingByOrder ()
	{
		// Subclasses override this; the base answer is always false.
		return false;
	}

	#region implemented abstract members of ActorRoot

	public override void DieProcess ()
	{
		base.DieProcess ();	
     }

	/// <summary>
	/// nav mesh의 통제를 하기 위해서 에이전트의 초기 값을 설정한다.
	/// </summary>
	protected override void InitNavMeshAgent ()
	{
		this._NavAgentController.baseOffset = 0.0001f;
		this._NavAgentController.angularSpeed = 360.0f; // 1초에 360도 돌면서 tp오브젝트와 충돌을 빨리 끝낸다.
		this._NavAgentController.acceleration = 10000.0f; // 갑작스러운 정지를 위해서 높은 수치를 부여함.

		this._NavAgentController.autoBraking = false;

		// The priority is kept in _OriAvoidancePriority too, so it can be restored after being
		// changed.
		int avoidancePriority = GetNavMeshAgentAvoidancePriority();
		_NavAgentController.avoidancePriority = avoidancePriority;
		_OriAvoidancePriority = avoidancePriority;
		this._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		// GameUtil.GetRadius gets the agent's current radius and this NPC, and the agent height
		// follows _Height.
		this._NavAgentController.radius = GameUtil.GetRadius(this._NavAgentController.radius, this);
		this._NavAgentController._Agent.height = _Height;
	}

	/// <summary>
	/// 액터에서 사용하는 값을 초기화 한다.
	/// </summary>

	public override void InitActorParameter ()
	{
		// Test play with no stage code fixes the level at 1. In all other cases the level comes
		// from the monster_level column of the current stage row.
		if( SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test 
			&& SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode <= 0 ) {
			_Level = 1;
		} else {
            int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
            int monsterLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, "monster_level");
            _Level = monsterLevel;
		}

		InitNpcParameter ();
	}

	/// <summary>
	/// NPC의 스탯을 초기화 한다.
	/// </summary>
	protected virtual void InitNpcParameter ()
	{
		// Each stat follows one pattern: register the Total_ formula object for this NPC, then
		// store the Level_ or Basic_ input read from the stat row.
		_StatusRenewal.SetStatus(ObjectStatusType.Total_MaxHP, new FORMULA.NPC.Total_MaxHP(this));
		float parameter1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "hp_value1");
		float parameter2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "hp_value2");
		float parameter3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "hp_value3");
		// HP is computed from the level and three row parameters by MonsterStatCalculator, as
		// defence and attack are below.
		float result = MonsterStatCalculator.GetStat(_Level, parameter1, parameter2, parameter3, MonsterStatCalculator.MonsterStatType.Hp);
		_StatusRenewal.SetStatus(ObjectStatusType.Level_MaxHP, new FORMULA.StatusBase(result));
		// Current HP is seeded from Total_MaxHP, so this has to follow the Level_MaxHP entry
		// above.
		_StatusRenewal.SetStatus(ObjectStatusType.CurrentHP, new FORMULA.StatusBase(GetStatusValue(ObjectStatusType.Total_MaxHP)));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_Def, new FORMULA.NPC.Total_Def(this));
		parameter1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "def_value1");
		parameter2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "def_value2");
		parameter3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "def_value3");
		result = MonsterStatCalculator.GetStat(_Level, parameter1, parameter2, parameter3, MonsterStatCalculator.MonsterStatType.Def);
		_StatusRenewal.SetStatus(ObjectStatusType.Level_Def, new FORMULA.StatusBase(result));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_AtkMax, new FORMULA.NPC.Total_AtkMax(this));
		parameter1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "atk_value1");
		parameter2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "atk_value2");
		parameter3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "atk_value3");
		result = MonsterStatCalculator.GetStat(_Level, parameter1, parameter2, parameter3, MonsterStatCalculator.MonsterStatType.Attack);

		// A single fixed row gives a spread m around base attack: max = base × (1 + m) and min =
		// base × (1 − m). For example, base 100 and m 0.1 give 110 and 90.
		float maxMultiple = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800110003, "value");
		result *= (1f + maxMultiple);

		_StatusRenewal.SetStatus(ObjectStatusType.Level_AtkMax, new FORMULA.StatusBase(result));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_AtkMin, new FORMULA.NPC.Total_AtkMin(this));
		// The min attack recomputes the same base from the same three columns before applying (1 −
		// m).
		parameter1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "atk_value1");
		parameter2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "atk_value2");
		parameter3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "atk_value3");
		result = MonsterStatCalculator.GetStat(_Level, parameter1, parameter2, parameter3, MonsterStatCalculator.MonsterStatType.Attack);

		result *= (1f - maxMultiple);
		// The min-attack result is the Level entry that the Total_AtkMin formula above reads.
		_StatusRenewal.SetStatus(ObjectStatusType.Level_AtkMin, new FORMULA.StatusBase(result));


		_StatusRenewal.SetStatus(ObjectStatusType.Total_SkillAtk, new FORMULA.NPC.Total_SkillAtk(this));
		// Add_SkillAtk and Basic_AttackSpeed are fixed at 1 and not read from the table.
		_StatusRenewal.SetStatus(ObjectStatusType.Add_SkillAtk, new FORMULA.StatusBase(1));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_CriticalProbability, new FORMULA.NPC.Total_CriticalProbability(this));
		float value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "critical"));
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_CriticalProbability, new FORMULA.StatusBase(value));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_CriticalAtk, new FORMULA.NPC.Total_CriticalAtk(this));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_AttackSpeed, new FORMULA.NPC.Total_AttackSpeed(this));
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_AttackSpeed, new FORMULA.StatusBase(1));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_MoveSpeed, new FORMULA.NPC.Total_MoveSpeed(this));
		// The run and walk speeds, oust distance, vision and patrol range are stored in the table
		// scaled by 100; for example, run_spd 350 becomes 3.5.
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "run_spd")) * 0.01f;
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_MoveSpeed, new FORMULA.StatusBase(value));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_WalkSpeed, new FORMULA.NPC.Total_WalkSpeed(this));
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "walk_spd")) * 0.01f;
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_WalkSpeed, new FORMULA.StatusBase(value));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_DownResistance, new FORMULA.NPC.Total_DownResistance(this));
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "down_res"));
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_DownResistance, new FORMULA.StatusBase(value));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_OustDistance, new FORMULA.NPC.Total_OustDistance(this));
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "oust_dis")) * 0.01f;
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_OustDistance, new FORMULA.StatusBase(value));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_OustTime, new FORMULA.NPC.Total_OustTime(this));
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "oust_time"));
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_OustTime, new FORMULA.StatusBase(value));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_KnockBackResistance, new FORMULA.NPC.Total_KnockBackResistance(this));
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "knockback_res"));
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_KnockBackResistance, new FORMULA.StatusBase(value));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_StunResistance, new FORMULA.NPC.Total_StunResistance(this));
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "stun_res"));
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_StunResistance, new FORMULA.StatusBase(value));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_ObjBreakPower, new FORMULA.NPC.Total_ObjBreakPower(this));
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "obj_break_power"));
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_ObjBreakPower, new FORMULA.StatusBase(value));
		_StatusRenewal.SetStatus(ObjectStatusType.Total_Vision, new FORMULA.NPC.Total_Vision(this));
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "vision")) * 0.01f;
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_Vision, new FORMULA.StatusBase(value));

		_StatusRenewal.SetStatus(ObjectStatusType.Total_PatrolRange, new FORMULA.NPC.Total_PatrolRange(this));
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "patrol_scope")) * 0.01f;
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_PatrolRange, new FORMULA.StatusBase(value));
		

        _StatusRenewal.SetStatus(ObjectStatusType.Total_AwakenHPRate, new FORMULA.NPC.Total_AwakenHPRate(this));
		value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "change_value"));
		_StatusRenewal.SetStatus(ObjectStatusType.Basic_AwakenHPRate, new FORMULA.StatusBase(value));

        _StatusRenewal.SetStatus(ObjectStatusType.Total_ResDef, new FORMULA.NPC.Total_ResDef(this));
        value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "res_def"));
        _StatusRenewal.SetStatus(ObjectStatusType.Basic_ResDef, new FORMULA.StatusBase(value));

        _StatusRenewal.SetStatus(ObjectStatusType.Total_ResBreakTime, new FORMULA.NPC.Total_ResBreakTime(this));
        value = Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "res_breaktime"));
        _StatusRenewal.SetStatus(ObjectStatusType.Basic_ResBreakTime, new FORMULA.StatusBase(value));
 

        // Computed from the Total_AwakenHPRate formula; SetObjectCode later resets it and
        // recomputes it from change_value.
        _changeFuryHp = this._MaxHp * GetStatusValue(ObjectStatusType.Total_AwakenHPRate);
        _furyMentCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "change_ment_code");
		// 몹 비율
		_Scale = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "scale" );
		this.transform.localScale = Vector3.one * _Scale;

		int temp = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "size_type");
		_SizeType = (Constants.ActorSizeType) temp;
		// The drop category is the seventh decimal digit of the object code; for example,
		// 1234567890 gives 7. A code with fewer than seven digits makes Substring throw
		// ArgumentOutOfRangeException.
		_DropCategory = int.Parse(_ObjectCode.ToString().Substring(6, 1));


        // Armor starts from the total armor-defence and break-time stats, and registers the four
        // callbacks below for break, full recovery, recovery progress and damage.
        armor.Init(
            GetStatusValue(ObjectStatusType.Total_ResDef),
            GetStatusValue(ObjectStatusType.Total_ResBreakTime),
            OnArmorBreaked,
            OnArmorRecoverComplete,
            OnArmorRecovered,
            OnArmorDamaged
            );

        // Read from the chase column of the stat row.
        _ChasePathResetCycle = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "chase");
        
		// 임시로 몬스터 성향 주입
		SetTactic((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "tactic_key"));
	}

	/// <summary>
	/// override 히트
	/// </summary>
	public override void BeatenEffect(BuffEvent buffEvent, bool isCritical)
	{
		// Only Damage and ProjectileDamage events produce visuals; every other event type does
		// nothing here.
		switch(buffEvent._BuffEventType) {
		case BuffEventType.Damage:
		case BuffEventType.ProjectileDamage:
			// While the NPC is stone or frozen, the flash and shake are skipped, but the effect
			// placement below still runs.
			if (_StateMachine._CurrentKey != Constants.ObjectState.ActorStone && // 돌화시에는 하얀 빤쪽번쪽 없애 달라...
				_StateMachine._CurrentKey != Constants.ObjectState.ActorFrozen)  // 동결상태에서 특정 피격 무시.
			{

				// Events with buff code -1 get no flash.
				if (buffEvent._BuffCode != -1) {
                    if (!_bFuryState)
                    {
                        float lFlashRatio = SingletonGameObjectBase<FieldPlayManager>.Instance._FlashRatio;
                        _ColorFader.Fade(0,
                                    SingletonGameObjectBase<FieldPlayManager>.Instance._ColorStayTime,
                                    SingletonGameObjectBase<FieldPlayManager>.Instance._ColorFadeTime,
                                    new Color(lFlashRatio, lFlashRatio, lFlashRatio),
                                    1,
                                    ColorFader.FadeColor.R);
                    }
                    else
                    {
                        float lFlashRatio = SingletonGameObjectBase<FieldPlayManager>.Instance._FlashRatio;
                        _ColorFader.Fade(0,
                                SingletonGameObjectBase<FieldPlayManager>.Instance._ColorStayTime,
                                SingletonGameObjectBase<FieldPlayManager>.Instance._ColorFadeTime,
                                new Color(1 ,lFlashRatio ,lFlashRatio),
                                1,
                                ColorFader.FadeColor.R);
                    }
				}

				// No shake is started while the NPC is stunned. A code of -1 calls Shake with zero
				// time, delta and tick. Raid bosses use the Large settings; all others use Normal.
				if (_StateMachine._CurrentKey != Constants.ObjectState.ActorStun) { // 스턴 상태시에는 흔들림 없도록...
					if (buffEvent._BuffCode == -1) {
						ShakeSupporter.Shake(_PartsController._MeshObject, 0.0f, 0.0f, 0.0f, ShakeSupporter.ShakeType.Constant, ShakeSupporter.VerticalAxis.Z, false);
					} else {
						if (GameUtil.IsMarked((int)_ExistType, (int)Constants.ExistType.RaidBoss)) {
							ShakeSupporter.Shake(
								_PartsController._MeshObject,
								SingletonGameObjectBase<FieldPlayManager>.Instance._TotalShakeTime_Large,
								SingletonGameObjectBase<FieldPlayManager>.Instance._MaxShakeDelta_Large,
								SingletonGameObjectBase<FieldPlayManager>.Instance._ShakeTick_Large,
								SingletonGameObjectBase<FieldPlayManager>.Instance._ShakeType_Large,
								ShakeSupporter.VerticalAxis.Z,
								false);
						} else {
							ShakeSupporter.Shake(
								_PartsController._MeshObject,
								SingletonGameObjectBase<FieldPlayManager>.Instance._TotalShakeTime_Normal,
								SingletonGameObjectBase<FieldPlayManager>.Instance._MaxShakeDelta_Normal,
								SingletonGameObjectBase<FieldPlayManager>.Instance._ShakeTick_Normal,
								SingletonGameObjectBase<FieldPlayManager>.Instance._ShakeType_Normal,
								ShakeSupporter.VerticalAxis.Z,
								false);
						}
					}
				}
			}

			// Events that are not DamageEvents end here, after the flash and shake.
			DamageEvent evt = buffEvent as DamageEvent;
			if (evt == null) {
				return;
			}

			Vector3 directionVev = new Vector3(0, 0, 0);
			// The attack point is the event's target position if it has one, otherwise the owner's
			// position. The vector points from that point to this NPC.
			if(evt._TargetPos.HasValue) {
				directionVev = transform.position - evt._TargetPos.Value;
			} else if(evt._Owner != null) {
				directionVev = transform.position - evt._Owner.transform.position;
			}
			// 피격방향 설정
			if(directionVev == Vector3.zero) {
				// A zero vector, such as an attacker standing exactly on the NPC, falls back to
				// the NPC's back direction.
				directionVev = - this.transform.forward;
			}
			directionVev.y = 0f;
			directionVev.Normalize();
			// lookQuat is taken before the 55-degree turn below, so the hit-effect placement
			// further on ignores the event direction.
			Quaternion lookQuat = Quaternion.LookRotation(directionVev, transform.up);
			// NOTE: ProgressDirection을 활용하여, 이펙트가 처리될임의 방향을 알려줌. 기본이 전방.
			switch (evt._Direction) {
			case ProgressDirection.RightToLeft: // 오른쪽 55도에서 히트이펙트 발생.
				directionVev = lookQuat * Quaternion.Euler(new Vector3(0, -55, 0)) * Vector3.forward;
				break;
			case ProgressDirection.LeftToRight: // 왼쪽 55도에서 히트.
				directionVev = lookQuat * Quaternion.Euler(new Vector3(0, 55, 0)) * Vector3.forward;
				break;
			}

			Vector3 offset = transform.position;
			switch (_SizeType) {
			case Constants.ActorSizeType.Undefined:
			case Constants.ActorSizeType.Small:
				// directionVev points away from the attacker, so the damage effect sits on the far
				// side. For example, with Small, radius 1 and height 2, it sits 1.2 units out and
				// 1.6 up.
				offset += directionVev * _Radius * 1.2f; // 거의 측면에서 맞는듯한 히트 이펙트를 보여주지 위해 반경 계산을 함.
				offset.y += _Height * 0.8f;
				break;
			case Constants.ActorSizeType.Medium:
				offset += directionVev * _Radius * 1.05f; // 그 중간 감
				offset.y += _Height * 0.65f;
				break;
			case Constants.ActorSizeType.Large:
			case Constants.ActorSizeType.SuperLarge:
				offset += directionVev * _Radius * 0.9f; // 살짝 앞에서 히트  이펙트를 보여주기 위해서 반경 계산을 함.
				offset.y += _Height * 0.5f;
				break;
			}

            if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType())
            {
                // While AsyncCreateManager is caching this type, the effect is placed at y = -100
                // instead of on the NPC.
                offset = new Vector3(0.0f, -100.0f, 0.0f);
            }

            // Slot 0 is filled by the first AddBeatenEffect and reset on later hits rather than
            // created again.
            if (_beatenEffects[0] != null)
            {
                SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect(_beatenEffects[0], offset, _Scale, directionVev, transform, transform.position);
            }
            else
            {
                SingletonGameObjectBase<AsyncCreateManager>.Instance.AddBeatenEffect(this, 0,
                    Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.NormalDamage),
                    "AssetBundleCacheAutoDelete", offset, _Scale, directionVev, transform, transform.position);
            }


            // ShowEffect
            int hitEffectPathCode;

            int temp = -1;
            // The slot is chosen by source: 1 for a wizard owner, 2 for a critical hit, 3 for a
            // normal hit.
            if ((buffEvent.GetRealOwner()) as WizardBase != null) {
                // 위자드(주로 어시스트) 타격류 이펙트 코드.
                hitEffectPathCode = ((WizardBase)buffEvent.GetRealOwner()).GetEffectPathKey("defaultatk");
                temp = 1;
            } else {
                if (isCritical) {
                    hitEffectPathCode = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.CriAtkHit);
                    temp = 2;
                } else {
                    hitEffectPathCode = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.NorAtkHit);
                    temp = 3;
                }
            }

			offset = this.transform.position;
			switch (_SizeType) {
			case Constants.ActorSizeType.Undefined:
			case Constants.ActorSizeType.Small:
				// Vector3.back rotated by lookQuat points back toward the attacker. For example,
				// with Small, radius 1 and height 2, the hit effect sits 0.3 units toward the
				// attacker and 1.8 up.
				offset += lookQuat * Vector3.back * _Radius * 0.3f; // 타격 이펙트는 몬스터의 중앙 + 랜덤한 방향에 히트 이펙트를 보여주기 위해 반경 계산식
				offset.y += _Height * 0.9f; // 중앙보다 살짝 위로 올려준다. 피격 이펙트가 바닥에 깔리는 것을 방지.
				break;
			case Constants.ActorSizeType.Medium:
				offset += lookQuat * Vector3.back * _Radius * 0.45f;
				offset.y += _Height * 0.75f;
				break;
			case Constants.ActorSizeType.Large:
			case Constants.ActorSizeType.SuperLarge:
				offset += lookQuat * Vector3.back * _Radius * 0.6f; // 그 중간 감
				offset.y += _Height * 0.6f;
				break;
			}
            

            if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType())
            {
                offset = new Vector3(0.0f, -100.0f, 0.0f);
            }

            // Each source type keeps its own reusable slot, created once and then reset.
            if (_beatenEffects[temp] != null)
            {
                SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect(_beatenEffects[temp], offset, _Scale);
            }
            else
            {
                SingletonGameObjectBase<AsyncCreateManager>.Instance.AddBeatenEffect(this, temp, hitEffectPathCode,
                    "AssetBundleCacheAutoDelete", offset, _Scale);
            }

			break;
		}
	}

	#endregion

	/// <summary>
	/// 데미지 채널에서 보낸 hit type들을 기반으로 히트 이펙트의 해쉬값을 반환.
	/// </summary>
	/// <param name="hitTypeName">히트 타입 이름.</param>
	/// <param name="damageEvent">데미지 정보.</param>
	/// <returns>피격 이펙트 코드.</returns>
	public override int GetBeatenEffectPathKey (string hitTypeName, DamageEvent damageEvent = null)
	{
		int result = 0;
		// The comparison ignores case through ToLower. Names other than the two listed fall
		// through to the base lookup.
		switch (hitTypeName.ToLower()) {
		case "normal_001":
			result = 550115; break;
		case "sword_001":
			result = 550118; break;
		}

		if (result == 0) {
			return base.GetBeatenEffectPathKey (hitTypeName, damageEvent);
		}

		return result;
	}

	/// <summary>
	/// 이펙트 이름에 해당하는 키 값을 상위 계층에서 가져온다.
	/// </summary>
	/// <returns>이펙트의 키 값.</returns>
	/// <param name="effectName">Effect name.</param>
	public override int GetEffectPathKey (string effectName)
	{
		return base.GetEffectPathKey (effectName);
	}

	/// <summary>
	/// 연출에서 쓰이는 클립 이름을 반환한다.
	/// </summary>
	/// <returns>연출에서 쓰일 클립 이름.</returns>
	public virtual string GetDirectionSkillActionClipName ()
	{
		// 연출은 일단 중력탄으로...
		return GetSkillAnimationName (1);
	}

	/// <summary>
	/// The column is read from the object row to get a skill row code, and all fields are then read
	/// from that row. IsVaildSkillCode performs the same first lookup and treats 0 as no skill.
	/// </summary>
	protected Constants.NpcSkillInfo GetSkillInfo (string columnName)
	{
		// 1. Monster_Skill에서 [[몬스터ObjectCode, 스킬타입]]의 DataTableCode로 스킬스펙 획득
		int skillTypeDataTableCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode , columnName );
		Constants.NpcSkillInfo skillInfo = new Constants.NpcSkillInfo();

		// 스킬 선딜
		skillInfo._SkillAtferDelayMin =         (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "delay_min" );	// 뒷딜은 이전 스킬 후 / 값이 없으면 default값
		skillInfo._SkillAtferDelayMax =         (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "delay_max" );	// 뒷딜은 이전 스킬 후 / 값이 없으면 default값
		skillInfo._SkillCoolTime =              (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "cooltime" );

		// 스킬 엔진
		skillInfo._startDelay =                 (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "start_delay" );	// 선덜
		skillInfo._targetDelay =                (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "target_delay" );	// 후덜

		skillInfo._indicator_key =              (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "indicator_key" );
		skillInfo._indicator_target =           (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "indicator_target" );
		skillInfo._indicator_offset =           (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "indicator_offset" );
		skillInfo._indicator_time =             (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "indicator_time" );
		skillInfo._indicator_scaleX =           (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "indicator_x-scale" );
		skillInfo._indicator_scaleY =           (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( skillTypeDataTableCode , "indicator_y-scale" );

		return skillInfo;
	}

	protected bool IsVaildSkillCode( int objectCode , string columnName )
	{
		// Only a stored value of exactly 0 is invalid; negative values count as valid.
		bool isVaild = true;

		// 만약 값이 0이면 스킬 없는 타입
		if((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode , columnName ) == 0) {
			isVaild = false;
		}

		return isVaild;
	}

	/// <summary>
	/// 연출에서 Idle 상태에 쓰이는 클립 이름을 반환한다.
	/// </summary>
	/// <returns>연출에서 Idle로 쓰일 클립 이름.</returns>
	public virtual string GetDirectionIdleClipName ()
	{
		return EnumHelper.FastToString(Constants.ActorCommonAniName.idle_001);
	}

	/// <summary>
	/// 연출 중일 때 사용함. 대기 모션을 반복 출력한다.
	/// </summary>
	public virtual void Direction ()
	{
		// Sets the trigger and loops the idle animation with no end; something else has to play
		// another clip to stop it.
		_DirectionTrigger = true;
		string str = GetIdleAnimationName();
		_AnimationController.Play(str, WrapMode.Loop, false);
	}
	
	public virtual void PreDirection ()
	{}
	
	/// <summary>
	/// 연출이 필요없는 몹 객체여부 판단 함수.
	/// </summary>
	/// <returns><c>true</c> if this instance is no direction; otherwise, <c>false</c>.</returns>
	protected bool IsNoDirection ()
	{
		// Mode scenes never use the spawn performance, and neither do object codes ending in 9;
		// for example, 123459 returns true.
		if (SingletonGameObjectBase<SceneManager>.Instance.IsModeScene()) {
			return true;
		}

		if (_ObjectCode % 10 == 9) {
			// 걷기 전용 몬스터(for 튜토리얼).
			return true;
		}

		return false;
	}

	public override void AddHp(int deltaHp, bool dontSendToNetwork)
	{
		base.AddHp(deltaHp, dontSendToNetwork);
	}

	public override void SetHp(int hp)
	{
		base.SetHp(hp);
	}
	
	public override void RefreshHpBar ()
	{
        // A bar is built only if there is a category, no bar exists yet, and this type is not
        // being cached. Category 4 builds no bar here and only asks BossRaidManager to refresh.
        if (_hpBarCategory != 0 && _UIHpbar == null && SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType())
        {
            switch (_hpBarCategory)
            {
                case 2:                 // 보스몹 체력바
                    // Bosses with armor defence above 0 get the bar that shows armor; the rest get
                    // the no-defence boss bar.
                    if (_StatusRenewal.GetStatus(ObjectStatusType.Basic_ResDef) > 0)
                    {
                        _UIHpbar = UICtnHpBarBoss.Create(this);
                    }
                    else
                    {
                        _UIHpbar = UICtnHpBarNoDefBoss.Create(this);
                    }
                    break;
                case 3:                 // 히트레이 보스몹 체력바
                    _UIHpbar = UICtnHpBarBossRelay.Create(this);
                    break;
                case 4:                 // 보스 레이드 몬스터 체력바
                    SingletonGameObjectBase<BossRaidManager>.Instance.RefreshHp();
                    break;
            }
        }

		if (_UIHpbar != null) {
			// Boss-style bars are re-bound to this actor on every refresh before Refresh runs.
			if (_UIHpbar is UICtnHpBarBossRelay || _UIHpbar is UICtnHpBarBoss || _UIHpbar is UICtnHpBarNoDefBoss) {
				_UIHpbar.SetActor(this);
			}

			_UIHpbar.Refresh();

			if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType()) {
				_UIHpbar.Hide();
			}

			// When the HUD is hidden, the bar stays invisible even after a refresh.
			if (!SingletonGameObjectBase<UIControlManager>.Instance._IsVisibleHUD) {
				_UIHpbar.IsVisible = false;
			}
		}
	}

	public void SetHpBar(UICtnHpBarBase hpbar)
	{
		if (hpbar == null)
			return;

		// The first bar given is kept, and any later one is ignored.
		if (_UIHpbar != null)
			return;

		this._UIHpbar = hpbar;

		// Any nonzero default buff code keeps the bar shown, while ApplyDefaultBuff applies only
		// codes above 0.
		if (_DefaultBuffCode != 0)		// NPC가 가지고 있는 버프.
		{
			// NPC가 가지고 있는 버프라면, 항상 체력바를 보여줘야 함.
			_UIHpbar.IsVisible = true;
		}
		else
		{
			_UIHpbar.Hide();
		}		
	}

	public virtual void DestroyHpBar()
	{
		if (_UIHpbar != null)
		{
			// The container is destroyed by name and the field is cleared, so RefreshHpBar or
			// SetHpBar can attach a new bar.
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_UIHpbar._name, null);
			_UIHpbar = null;
		}
	}

	/// <summary>
	/// 체력바의 magin값을 반환.
	/// </summary>
	/// <returns>Magin ratio.</returns>
	protected virtual float GetHpbarRatio ()
	{
		// Passed to AddHpbar in CreateHpBar; subclasses override it to change the bar margin.
		return 1.0f;
	}

	/// <summary>
	/// 버프 부과 조건 체크하여, 결과로 반환.
	/// </summary>
	/// <returns><c>true</c>, if take buff was checked, <c>false</c> otherwise.</returns>
	/// <param name="buffEvt">버프 정보.</param>
	public override bool CheckTakeBuff (BuffEvent buffEvt)
	{
		// A buff is allowed unless one of the checks below blocks it.
		bool result = true;
		
		// For Stronghold or RaidBoss NPCs, the listed control buffs, damage-motion buffs and oust
		// buffs are all refused.
		if (GameUtil.IsMarked ((int)_ExistType, (int)Constants.ExistType.Stronghold) || 
		    GameUtil.IsMarked ((int)_ExistType, (int)Constants.ExistType.RaidBoss)) {
            
			// 스트롱 홀드나 레이드 보스 타입인 경우에 한해서 부과를 제한한다.
			switch ((BuffCodes)buffEvt._BuffCode) {
                // 공포	
                case BuffCodes.Fear:
                    // 스톤
                case BuffCodes.Stone:
                    // 마그넷
                case BuffCodes.Magnet:
                // 마그넷
                case BuffCodes.Magnet2:
                    // 스턴
                case BuffCodes.Stun:
                    // 잠듬
                case BuffCodes.Sleep:
                    // 동결
                case BuffCodes.Frozen:
				result = false;
				break;
			}

			if (result && Buff.IsDamageMotionBuff (buffEvt._BuffCode)) { // 데미지 모션 버프인지 체크.
				result = false;
			}

			// 이동 기술 무시 분류 체크하기.
			if (result && Buff.IsOustBuff (buffEvt._BuffCode)) {
				result = false;
			}

		}

		// This check is separate from the one above and applies to any NPC with the flag set:
		// magnet and oust variants are refused.
		if(_IsIgnoreMovingDebuff) { // NPC가 강제 이동등 구속 받지 않는 상태일 경우
			switch((BuffCodes)buffEvt._BuffCode) {
			case BuffCodes.Magnet:
			case BuffCodes.Oust:
			case BuffCodes.Magnet2:
			case BuffCodes.Oust2:
				result = false;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// 강제이동 디버프를 무시할지 여부를 설정한다.
	/// </summary>
	/// <param name="onoff">값.</param>
	public void IgnoreMovingDebuff(bool onoff = true)
	{
		_IsIgnoreMovingDebuff = onoff;
	}
	
	//! 디폴트 버프 적용
	protected void ApplyDefaultBuff()
	{
		int defaultBuffCode = _DefaultBuffCode;
		if (defaultBuffCode > 0)
		{
			// Only the first event in the list is applied; if the list is null or empty, nothing
			// is applied.
			List<BuffEvent> buffEventList = GameUtil.GetBuffs(defaultBuffCode, this);
			if (buffEventList != null && buffEventList.Count > 0)
				TakeBuff(buffEventList[0]);
		}
	}

    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
	{
        // Super armor runs before the HP snapshot and before base.TakeDamage, so the down value
        // and armor change before the damage is applied.
        SuperArmorProcess(buffEvent);
		_hpBeforeHit = _CurrentHp;
		base.TakeDamage(buffEvent, effect);
	}

    public void SuperArmorProcess(BuffEvent buffEvent)
    {
		//! 슈퍼아머 내구도 감소.
        switch(buffEvent._BuffEventType)
        {
        case BuffEventType.Damage:
        case BuffEventType.ProjectileDamage:
			{
	            DamageEvent damageEvent = buffEvent as DamageEvent;
				if (damageEvent != null)
				{
		            // Down value builds up only while super armor is off. Armor durability drops
		            // on every damage hit, and the same values are also sent through the monster
		            // proxy.
		            if (!_bSuperArmor) {
			            _CurDownValue += damageEvent._DownValue;
					}

		            armor.Decrease(damageEvent._ArmorBreakPower);
		            NetProxy.MonsterProxy.SuperPower (_UniqueCode, damageEvent._DownValue, damageEvent._ArmorBreakPower);
				}
            }
			break;
		}
    }

	public override void TakeDamageProcess (float resultDamage, bool critical, BuffEvent buffEvt, Vector3? effectPosition = null)
	{
		// 보스레이드일 경우 현재 스코어보드를 체력바에 그려줌
		SceneType curScene = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
		// The first switch does scene-specific work. The second switch decides the rest: BossRaid
		// skips base handling completely, and every other scene, BossRelay included, takes the
		// default branch.
		switch (curScene)
		{
		case SceneType.ModeBossRelay:
			// 히트레이는 피격시 데미지 수치 표시를 순위에 반영하여 수정합니다. (잔여 체력 이상으로는 숫자 표시 x)
			float modifiedDamage = resultDamage;
			if ((_CurrentHp - resultDamage) < 0)
				modifiedDamage = resultDamage - _CurrentHp;
			break;
		case SceneType.BossRaid:
            
			// 주인공(텐) 혹은 팟짜리 공격일 경우 해당 연출로 진행 (기존에 있던 이펙트 연출을 그대로 사용)
			bool isHeroAtk = false;
			ObjectBase owner = buffEvt._Owner;
			// A hit counts as the hero's if it comes from the hero player, from a projectile shot
			// by the hero or by the hero's pet, or from a pet summoned by the hero.
			if (owner.IsPlayer()) {
				Player playerHit = owner as Player;
				if (playerHit != null) {
					if (playerHit.IsHero())
						isHeroAtk = true;
				}
			} else {
				Projectile proj = owner as Projectile;
				if (proj != null && proj._ShootingOwner != null) {
					if (proj._ShootingOwner.IsHero()) {
						isHeroAtk = true;
					} else if (proj._ShootingOwner.IsPet()) {
						PetBase pet = proj._ShootingOwner as PetBase;
						if (pet != null && pet._Summoner != null && pet._Summoner.IsHero()) {
							isHeroAtk = true;
						}
					}
				}
				PetBase petHit = owner as PetBase;
				if (petHit != null && petHit._Summoner != null && petHit._Summoner.IsHero()) {
					isHeroAtk = true;
				}
			}

			// 보스레이드의 경우 티아, 펫이 보스 몬스터에게 가하는 데미지는 모두 텐의 것으로 합산
			if (isHeroAtk) {
				float finalDamage = resultDamage;
				// HP is already lowered here, so the HP before the hit is used: when the hit exceeds
				// it, finalDamage becomes that HP, the HP actually removed. Example: HP 30, hit 100
				// gives 30.
				if ((_hpBeforeHit - resultDamage) < 0)
					finalDamage = _hpBeforeHit;

				// 증폭 버프 처리
				List<Buff> myBuffs = _MyBuffs;
				// The listed raid buff raises damage by its value as a percent; for example, 30
				// damage with a value of 50 gives 45.
				if (myBuffs != null && myBuffs.Count > 0) {
					int buffCnt = myBuffs.Count;
					for (int i = 0; i < buffCnt; ++i) {
						int buffCode = myBuffs[i]._BuffCode;
						switch (buffCode) {
						case 330130025: // 레이드 파티 데미지 증폭
							finalDamage += (finalDamage * myBuffs[i]._BuffValue * 0.01f);
							break;
						}
					}
				}

				// 레이드 몬스터일 경우만 보여진다
				RaidMonsterBase raidMonster = this as RaidMonsterBase;
				// Raid damage is recorded and shown only when this is a raid monster whose
				// sequence matches the current raid's monster.
				if (raidMonster != null && SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo != null && raidMonster._RaidSeq == SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterSeq) {
					SingletonGameObjectBase<BossRaidManager>.Instance.AddPlayerHitDamage(this, finalDamage);
					ShowCombatValue(finalDamage, critical, buffEvt, effectPosition);
				}

				if(SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType()) {
					// Allies are alerted only when this hit creates the first threat entry; threat
					// here uses the unadjusted resultDamage.
					if (_ThreatLevelList.Count == 0) {
						SetThreat(buffEvt._Owner, (int)resultDamage, true);
						if (_ThreatLevelList.Count > 0) {
							AppriseDamaged(buffEvt._Owner);
						}
					} else {
						SetThreat(buffEvt._Owner, (int)resultDamage, true);
					}
				}
			}

            // 보스레이드 모드에서 콤보 연출 - FieldPlayManager에 AddCombo(?)가 있기 때문에 콤보 카운트 연출이 섞이지 않도록 true
			if (buffEvt._BuffEventType == BuffEventType.Damage || buffEvt._BuffEventType == BuffEventType.ProjectileDamage) {
				bool isComboCount = false;
				// Only the hero or the hero's projectiles add to the combo; combo is never added
				// while this type is being cached.
				if (owner.IsHero()) {
					isComboCount = true;
				}

				Constants.ObjectType ownerType = owner._ObjectType & Constants.ObjectType.Projectile;
				if (ownerType != 0) {
					Projectile check = owner as Projectile;
					if (check != null && check._ShootingOwner != null && check._ShootingOwner.IsHero()) {
						isComboCount = true;
					}
				}
				if(SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() &&
				   isComboCount) {

					SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(false);   // 보스레이드 모드 콤보
				}
			}
			break;
		}

		switch (curScene)
		{
		case SceneType.BossRaid:
			break;

		default:
			// Runs for every scene except BossRaid. The statistics, display, threat, combo and
			// kill counts below follow it.
			base.TakeDamageProcess(resultDamage, critical, buffEvt, effectPosition);
		
			ObjectBase buffOwner = buffEvt._Owner;
			if (buffOwner == null)
				return;
				
			//! 내가 플레이어에게 준 데미지 (통계내기)
			bool isDamgeFromPlayer = true;
			
			// Damage from a player is always recorded by unique code. Only a non-AI puppet clears
			// the flag that controls the damage number.
			if (buffOwner.IsPlayer())
			{
				Player player = buffOwner as Player;
				if (player != null )
				{
					//! 원격 puppet에 의한 데미지는 통계에서 제외한다.
					if (!player.IsAIPuppet() && player.IsPuppet())
						isDamgeFromPlayer = false;
					
					SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateAttackDamage(player._UniqueCode, (int)resultDamage);
				}
			}
			else 
			{
                DamageEvent pDamageEvent = buffEvt as DamageEvent;
                // Hits that do not carry a DamageEvent resolve their owner from the buff event.
                ObjectBase realAttackObject = pDamageEvent != null ? pDamageEvent.GetRealOwner() : buffEvt.GetRealOwner();
                
                // Pet damage is credited to its summoner. Only the hero, an AI hero or an AI
                // puppet is recorded; any other source clears the display flag.
                if (realAttackObject != null && realAttackObject.IsPet())
                    realAttackObject = (realAttackObject as PetBase)._Summoner;

                if (realAttackObject != null)
                {
                    if (realAttackObject.IsHero() || realAttackObject.IsAIHero() || realAttackObject.IsAIPuppet())
					{
						SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateAttackDamage(realAttackObject._UniqueCode, (int)resultDamage);
	                    isDamgeFromPlayer = true;
					}
					else
					{
						isDamgeFromPlayer = false;
					}
                }
                else
                    isDamgeFromPlayer = false;
			}
			//! 기본 공격 연출에 한해 출력하도록 수정.
			if (buffEvt._BuffCode == -1 || isDamgeFromPlayer)
			{
				ShowCombatValue(resultDamage, critical, buffEvt, effectPosition);
			}
			
			if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType())
			{
				// As in the raid branch, only the hit that creates the first threat entry alerts
				// allies in vision.
				if (_ThreatLevelList.Count == 0)
				{
					SetThreat(buffOwner, (int)resultDamage, true);
					if (_ThreatLevelList.Count > 0)
					{
						AppriseDamaged(buffOwner);
					}
				}
				else
				{
					SetThreat(buffOwner, (int)resultDamage, true);
				}
			}
            if (buffEvt._BuffEventType == BuffEventType.Damage || buffEvt._BuffEventType == BuffEventType.ProjectileDamage)
            {
                bool isComboCounts = false;
                if (buffOwner.IsHero())
                    isComboCounts = true;

                Constants.ObjectType ownerTypes = buffOwner._ObjectType & Constants.ObjectType.Projectile;
                if (ownerTypes != 0)
                {
                    Projectile Check = buffOwner as Projectile;
                    if (Check != null && Check._ShootingOwner != null && Check._ShootingOwner.IsHero())
                    {
                        isComboCounts = true;
                    }
                }
                if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && isComboCounts)
                {
                    SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(false);
                }

                // Critical hits shake whichever boss bar this NPC has: the armored bar when armor
                // defence is above 0, otherwise the no-defence bar.
                if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && critical)
                {
                    if (_StatusRenewal.GetStatus(ObjectStatusType.Basic_ResDef) > 0)
                    {
                        UICtnHpBarBoss lUIHpbarBoss = _UIHpbar as UICtnHpBarBoss;
                        // NOTE: 증-폭 파라메터에 대한 보정값은 상황에 따라 다르게 적용했으면 한다.
                        if (lUIHpbarBoss != null) { lUIHpbarBoss.Shake(0.3f, 4f, 0.02f, ShakeSupporter.ShakeType.Descend); }
                    }
                    else
                    { 
                        UICtnHpBarNoDefBoss lUIHpbarBoss = _UIHpbar as UICtnHpBarNoDefBoss;
                        // NOTE: 증-폭 파라메터에 대한 보정값은 상황에 따라 다르게 적용했으면 한다.
                        if (lUIHpbarBoss != null) { lUIHpbarBoss.Shake(0.3f, 4f, 0.02f, ShakeSupporter.ShakeType.Descend); }
                    }
                }
            }
			
			// Kills are counted only outside caching. Infinity mode gets the attacker's local
			// position; elsewhere, minions are not counted.
			if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && _IsDie)
			{
				SceneType dieCurScene = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
				if (dieCurScene == SceneType.ModeInfinity)
				{
					SingletonGameObjectBase<ModeInfinityManager>.Instance.UpdateKillMonsterCount(_ObjectCode, buffEvt._Owner.transform.localPosition);
				}
				else if (!_IsMinion)
				{
					SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateMonsterKillCount(_ObjectCode );
				}
			}
			break;
		}
	}
	

	/// <summary>
	/// 시야 범위 내의 아군들에게 피격 사실을 알린다.
	/// </summary>
	/// <param name="sender">공격자</param>	
	protected void AppriseDamaged(ObjectBase sender) {
		// Allies are found within Basic_Vision rather than Total_Vision, in 360 degrees, and each
		// one receives the same AppriseDamagedEvent.
		List<ObjectBase> findedTargets = 
			SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(
			this, 
			GetStatusValue(ObjectStatusType.Basic_Vision), 
			_ForceGroup, 
			360, 
			0.1f,
            Constants.ObjectType.All,
            false);
	
		AppriseDamagedEvent appriseDamagedEvent = new AppriseDamagedEvent(sender);
		for (int i = 0, max = findedTargets.Count; i < max; ++i) {
			findedTargets[i].OnMessage(this, appriseDamagedEvent);
		}
	}
	
	/// <summary>
	/// 다운 상태로 변경할지 판단한다.
	/// </summary>
	/// <returns><c>true</c>, if change damage motion state was checked, <c>false</c> otherwise.</returns>

	public override bool CheckChangeDamageMotionState ()
	{
		// STONE , KNOCK BACK , STUN 중에는 적용되지 않도록 한다.
		if (_IsDie) {
			// Dead NPCs never enter a down state.
			return false;
		}

		// The build-up resets to 0 when it reaches the threshold, even when the down is refused
		// below. For example, a threshold of 100 and a build-up of 120 resets to 0 and returns
		// true if the NPC is in none of the listed states.
		if (_CurDownValue >= _MaxDownRes) {
			_CurDownValue = 0;

			// 다운시킬 수 없는 몬스터 체크.
			if (_CurrentStateKey == Constants.ObjectState.ActorKnockBack ||
				_CurrentStateKey == Constants.ObjectState.ActorStun ||
				_CurrentStateKey == Constants.ObjectState.ActorMagnet ||
				_CurrentStateKey == Constants.ObjectState.ActorStone ||
				_CurrentStateKey == Constants.ObjectState.ActorFrozen) {
				return false;
			}

			//  다운 re 속성이 -1인 경우에는 다운을 시킬 수 없으니깐 return 시키자.
			if (_MaxDownRes < 0) {  
				// A negative threshold is always reached, so every check resets the build-up and
				// returns false here.
				return false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// 상태를 변경한다.
	/// </summary>
	/// <param name="stateKey">변경할 상태.</param>
	/// <param name="args">인자들.</param>
	public override void ChangeState (Constants.ObjectState stateKey, bool isProxyState = true, params object[] args)
	{
		// Once dead, no state change gets through, Idle included; Reset relies on resurrection
		// having cleared this first.
		if (_StateMachine._CurrentKey == Constants.ObjectState.ActorDie) {
			return;
		}

		base.ChangeState (stateKey, isProxyState, args);
	}


    protected virtual void OnArmorBreaked()
    {
        // Each delta is worked out from the current total: down gets 1 − total, knockback gets −1
        // − total, and stun gets −total.
        float downResistance = GetStatusValue(ObjectStatusType.Total_DownResistance);
        AddStatusBuffValue(ObjectStatusType.Buff_DownResistance, 1 - downResistance);

        float knockBackResistance = GetStatusValue(ObjectStatusType.Total_KnockBackResistance);
        AddStatusBuffValue(ObjectStatusType.Buff_KnockBackResistance, -1 - knockBackResistance);


        float stunResistance = GetStatusValue(ObjectStatusType.Total_StunResistance);
        AddStatusBuffValue(ObjectStatusType.Buff_StunResistance, -stunResistance);
        // The ArmorBreak state is requested before super armor is turned on.
        ChangeState(Constants.ObjectState.ActorArmorBreak);

        SetSuperArmor(true);

        // This second stun adjustment reads the total after the buff added above, so it works from
        // the already lowered value.
        AddStatusValue(ObjectStatusType.Buff_StunResistance, -1 - GetStatusValue(ObjectStatusType.Total_StunResistance));

        UICtnHpBarBoss lUIHpbarBoss = _UIHpbar as UICtnHpBarBoss;
        if (lUIHpbarBoss != null) { lUIHpbarBoss.SetArmorBroken(); }
    }

    protected virtual void OnArmorRecovered()
    {
        // Only the armored boss bar shows the armor filling state and its progress.
        UICtnHpBarBoss lUIHpbarBoss = _UIHpbar as UICtnHpBarBoss;
        if (lUIHpbarBoss != null)
        { lUIHpbarBoss.SetArmorFilling(); }

        UpdateArmorProgressBar();
    }

    protected virtual void OnArmorRecoverComplete()
    {
        // Recovery clears the Buff_ entries for down, knockback and stun where the break added them.
        SetStatusValue(ObjectStatusType.Buff_DownResistance, 0);
        SetStatusValue(ObjectStatusType.Buff_KnockBackResistance, 0);
        SetStatusValue(ObjectStatusType.Buff_StunResistance, 0);        

        UpdateArmorProgressBar();

        UICtnHpBarBoss lUIHpbarBoss = _UIHpbar as UICtnHpBarBoss;
        if (lUIHpbarBoss != null)
        { lUIHpbarBoss.SetArmorFill(); }

        // Super armor is turned off last, after the resistances are cleared and the bar is
        // refilled.
        SetSuperArmor(false);
    }

    protected virtual void OnArmorDamaged()
    {
        UpdateArmorProgressBar();
    }

    protected void UpdateArmorProgressBar()
    {
        // NPCs whose bar is not the armored boss bar have no armor progress to show, so this
        // returns at once.
        UICtnHpBarBoss lUIHpbarBoss = _UIHpbar as UICtnHpBarBoss;

        if (lUIHpbarBoss == null)
            return;

        lUIHpbarBoss.UpdateArmorProgress();
    }
}
