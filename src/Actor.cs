/*
 * Actor is the shared base for characters in combat, built on ObjectBase. It holds an actor's
 * skills, buffs, projectiles, threat list, targets, invincibility and abnormal-state flags, and it
 * runs their per-frame updates. Incoming damage flows from TakeDamage to CalcResultDamage, which
 * picks a formula by buff code, then through ReduceDamage for shield buffs, then into AddHp, the
 * network proxy, sounds and TakeDamageProcess. Incoming buffs flow from TakeBuff, gated by
 * CheckAbleTakeBuff, into TakeBuffProcess, which counts them in _MyBuffCount and attaches effects;
 * each Update, ArrangeBuff hands finished buffs to RemoveBuffProcess, which undoes both. Awake
 * must run before Spawn, and Update does nothing until _IsCompleteCreate holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using static OBTARIX.Audio;

public class Actor : ObjectBase
{
	/// <summary>
	/// A breakable armor gauge. Decrease lowers _cur, and reaching zero starts a break. Update then
	/// waits out a fixed delay and refills _cur back to _max over the rest of the break time,
	/// firing the supplied callbacks along the way.
	/// </summary>
	public class Armor    
    {
        public delegate void BreakedCallback();
        public delegate void DamagedCallback();
        public delegate void RecoveredCallback();

        /// <summary>
        /// Seconds after a break before refilling starts. It is subtracted from _breakingTime so
        /// that the whole break lasts _breakingTime: with a break time of 20, the armor waits 10.5
        /// seconds and then refills over 9.5.
        /// </summary>
        private float _RecoverDelayTime = 10.5f;

        private float _max;
        private float _cur;
        private float _breakingTime;

        /// <summary>
        /// Countdown timers for a running break. _IsRecovered is true while the refill phase runs,
        /// and it makes IsDestroyArmor report the armor as broken until the refill completes, even
        /// though _cur is already above zero.
        /// </summary>
        private float _remainBreakingTime;
        private float _remainRecoverDelayTime;
        private bool _IsRecovered;

        private BreakedCallback OnBreakedCallback = null;
        private RecoveredCallback OnRecoveredCallback = null;
        private RecoveredCallback OnRecoverCompleteCallback = null;
        private DamagedCallback OnDamagedCallback = null;

        public Armor() {}

        public float Max { get { return _max; } }
        public float Cur { get { return _cur; } }
        public float BreakingTime { get { return _breakingTime; } }

        /// <summary>
        /// Fills the gauge to its maximum and stores the callbacks. Any callback may be null,
        /// because each is checked before it is invoked. The break timers and _IsRecovered are left
        /// unchanged.
        /// </summary>
        public void Init(float maxArmor, float armorBreakingTime, BreakedCallback breakedCallback, RecoveredCallback recoverCompleteCallback, RecoveredCallback recoveredCallback, DamagedCallback damagedCallback)
        {
            _cur = _max = maxArmor;
            _breakingTime = armorBreakingTime;

            OnBreakedCallback = breakedCallback;
            OnRecoverCompleteCallback = recoverCompleteCallback;
            OnRecoveredCallback = recoveredCallback;
            OnDamagedCallback = damagedCallback;
        }

        /// <summary>
        /// The armor counts as broken when it is empty and also during the whole refill phase, so
        /// hits during recovery are ignored.
        /// </summary>
        public bool IsDestroyArmor()
        {
            return _cur <= 0f || _IsRecovered;
        }

        /// <summary>
        /// Lowers the armor by armorBreakPower. Example: with _cur at 30 and a power of 50, _cur
        /// becomes -20, the damaged callback fires, and then the break branch runs.
        /// </summary>
        public void Decrease(float armorBreakPower)
        {
            // A value of -1 is a sentinel that breaks the armor outright. Any other value of zero
            // or below is ignored.
            if (armorBreakPower <= 0f && armorBreakPower != -1f)
                return;

            // An Armor that was never given a positive maximum through Init takes no damage at
            // all.
            if (_max <= 0f)
                return;

            if (IsDestroyArmor())
                return;

            if (armorBreakPower == -1f)
            {
                _cur = 0f;
            }
            else
            {
                _cur -= armorBreakPower;
            }

            // The damaged callback fires before the break callback, including on the hit that
            // breaks the armor.
            if (OnDamagedCallback != null)
            {
                OnDamagedCallback();
            }
            // The break timers are only armed inside this branch. An Armor initialised without a
            // break callback therefore never enters the refill path in Update.
            if (_cur <= 0f && OnBreakedCallback != null)
            {
                // If _breakingTime is no more than the delay, this value is zero or negative, and
                // Update then returns at once, leaving the armor empty.
                _remainBreakingTime = _breakingTime - _RecoverDelayTime;
                _remainRecoverDelayTime = _RecoverDelayTime;

                OnBreakedCallback();
            }
        }

        /// <summary>
        /// Drives recovery once per frame. The first phase only counts down the delay. On the first
        /// call after the delay has run out, the refill phase begins.
        /// </summary>
        public void Update(float deltaSec)
        {
            // There is nothing to do without a maximum or without a running break.
            if (_max <= 0 || _remainBreakingTime <= 0)
                return;

            if (_remainRecoverDelayTime <= 0)
            {
                _IsRecovered = true;
            }
            else
            {
                _remainRecoverDelayTime -= deltaSec;
                return;
            }

            // This moves _cur a fraction deltaSec/remaining of the way toward _max, which gives a
            // linear fill. Example: with max 100, cur 0, remaining 10 and delta 1, cur becomes 10;
            // on the next call the remaining time is 9 and the gap is 90, so cur becomes 20.
            _cur += (_max - _cur) * (deltaSec / _remainBreakingTime);
            if (_cur >= _max)
            {
                _cur = _max;
            }

            _remainBreakingTime -= deltaSec;

            // The recovered callback fires on every refill tick, not only when the refill ends.
            if (OnRecoveredCallback != null)
            {
                OnRecoveredCallback();
            }

            // When the break time is used up, the gauge is set exactly to max and _IsRecovered is
            // cleared so Decrease accepts hits again. The completion callback fires last.
            if (_remainBreakingTime <= 0f)
            {
                _cur = _max;
                _remainBreakingTime = 0f;
                _IsRecovered = false;

                if (OnRecoverCompleteCallback != null)
                {
                    OnRecoverCompleteCallback();
                }
            }
        }
    }

    /// <summary>
    /// _MoveSpeed switches on this value: Walk picks _WalkSpeed, and Run or any other value picks
    /// _RunSpeed.
    /// </summary>
    [Flags]
	public enum MoveType
	{
		Run = 0,
		Walk = 1
	}

	//	Field
	protected bool _isLockCombat;

	/// <summary>
	/// Each target is kept both as a reference and as a unique code, so the getters below can look
	/// the object up again through ObjectManager after the reference has been cleared.
	/// </summary>
	protected ObjectBase _targetObject;
	protected int _targetObjectUniqueCode;
	protected ObjectBase _previousTargetObject;
	protected int _previousTargetObjectUniqueCode;

	// Move
	public bool __ChangeState = false;
    public Constants.ObjectState __TargetState = Constants.ObjectState.None;
    public MoveType _MoveType;
	public Vector3 _TargetPosition;

	// Cur
	public float __ActionValue = 1f;

	// 타입
	public bool _IsMinion;

	// AttackDelay Time (FPS facdb16 연산을 위해)
	public float _AttackDelayTime;

	// Skill List
	public Dictionary<int, Skill> _MySkills
	{
		get; protected set;
	}

	// Threat Level
	public ThreatLevel _ThreatLevelList
	{
		get; protected set;
	}

	// Skill To Buff Info
	public BuffEvent _TempEvent;

	// 추가 
	public float _DetectAttackRange;

	protected bool _bSuperArmor;
	public bool _bSlowAnimation;
	/// <summary>
	/// Every actor gets an armor object. Until Init gives it a positive maximum, its Decrease and
	/// Update do nothing.
	/// </summary>
	public Armor armor = new Armor();
	public bool _IsActive = true;
	/// <summary>
	/// CalSkillDamage reads this list on the attacking Player: a skill whose base code appears here
	/// lands as a critical hit.
	/// </summary>
	public List<int> _reserveCriticalSkillList = new List<int>();

    public float _DefaultOustDistance
    {
        get { return GetStatusValue(ObjectStatusType.Total_OustDistance); }
    }
    public float _DefaultOustTime
    {
        get { return GetStatusValue(ObjectStatusType.Total_OustTime); }
    }

    public override float _MoveSpeed
    {
        get
        {
            switch (_MoveType)
            {
                case MoveType.Walk:
                    return _WalkSpeed;
                case MoveType.Run:
                default:
                    return _RunSpeed;
            }
        }
    }

	/// <summary>
	/// The nav agent radius scaled by _Scale, so an agent radius of 0.5 at scale 2 gives 1. It
	/// returns 0 until InitObjectRootComponent has created the controller.
	/// </summary>
	public override float _Radius 
	{ 
		get
		{
			if (_NavAgentController == null)
				return 0f;

			return _NavAgentController.radius * _Scale; 
		} 
	}



	// 몬스터인지 hero, puppet 인지.
	public Constants.ActorExistType _ExistType
	{
		get; protected set;
	}

	// Size 타입
	public Constants.ActorSizeType _SizeType
	{
		get; protected set;
	}

	public bool _IsCombat
	{
		get; protected set;
	}

	public bool _ExtendSight
	{
		get; protected set;
	}

	/// <summary>
	/// LockCombat overrides everything here. Otherwise the actor can fight only while its threat
	/// list holds at least one entry.
	/// </summary>
	public virtual bool _IsAbleCombat
	{
		get
		{
			if( true == _isLockCombat )
				return false;

			if( _ThreatLevelList != null && _ThreatLevelList.Count > 0 )
				return true;

			return false;
		}
	}

	public int _OriAvoidancePriority
	{
		get; protected set;
	}

	public NavAgentController _NavAgentController
	{
		get; protected set;
	}

	new public Transform transform;
	public AnimationMoving _AnimationMoving
    {
        get; protected set;
    }

	public Skill _CurUsingSkill
	{
		get; protected set;
	}

	public ActorEquipmentControllerBase _EquipmentController
	{
		get; protected set;
	}

	/// <summary>
	/// The getter resolves the target lazily: it uses the cached reference first, then looks the
	/// stored code up among live objects, then among dead ones.
	/// </summary>
	public ObjectBase _TargetObject
	{
		get
		{
			if( _targetObject != null )
				return _targetObject;

			if( _targetObjectUniqueCode != 0 )
			{
				_targetObject = ObjectManager.Instance.GetObject( _targetObjectUniqueCode );

				// 아니면 dieobject 에서 찾는다
				if( _targetObject == null )
				{
					_targetObject = ObjectManager.Instance.GetDieObject( _targetObjectUniqueCode );
				}

				if( _targetObject != null )
					return _targetObject;


				// A code that matches no live or dead object is cleared, so later reads return
				// null without searching again.
				_targetObjectUniqueCode = 0;
			}

			return null;
		}
		// Setting the target always rewrites both fields, and null clears both.
		set
		{
			_targetObjectUniqueCode = 0;
			_targetObject = value;
			if( value != null )
			{
				_targetObjectUniqueCode = value._UniqueCode;
			}
		}
	}

	/// <summary>
	/// This uses the same lazy lookup and clearing scheme as _TargetObject, for the target that
	/// ChangeTarget replaced.
	/// </summary>
	public ObjectBase _PreviousTargetObject
	{
		get
		{
			if( _previousTargetObject!= null )
				return _previousTargetObject;

			if( _previousTargetObjectUniqueCode != 0 )
			{
				_previousTargetObject = ObjectManager.Instance.GetObject( _previousTargetObjectUniqueCode );

				// 아니면 dieobject 에서 찾는다
				if( _previousTargetObject == null )
				{
					_previousTargetObject = ObjectManager.Instance.GetDieObject( _previousTargetObjectUniqueCode );
				}

				if( _previousTargetObject != null )
					return _previousTargetObject;


				_previousTargetObjectUniqueCode = 0;
			}

			return null;
		}
		set
		{
			_previousTargetObjectUniqueCode = 0;
			_previousTargetObject = value;
			if( value != null )
			{
				_previousTargetObjectUniqueCode = value._UniqueCode;
			}
		}
	}

	// Buff
	public List<Buff> _MyBuffs
    {
        get; protected set;
    }
	public Dictionary<int, int> _MyBuffCount
	{
		get; protected set;
	}

	// Projectile List
	public Dictionary<int, Dictionary<int, Projectile>> _MyProjectiles
	{
		get; protected set;
	}

	// 색 보관
	public List<Renderer> _DefaultRenderers
	{
		get; protected set;
	}

	public int _DefenseFomulaCode
	{
		get; protected set;
	}

	public float _OustResistance
	{
		get
		{
			return GetStatusValue( ObjectStatusType.Total_OustDistance );
		}
	}

	public float _StunResistance
	{
		get
		{
			return GetStatusValue( ObjectStatusType.Total_StunResistance );
		}
	}
	protected float _StunResistanceOrig
	{
		get
		{
			return GetStatusValue( ObjectStatusType.Basic_StunResistance );
		}
	}

	public ColorFader _ColorFader
	{
		get; protected set;
	}
	public ColorFader _OriColorFader
	{
		get; protected set;
	}

	protected Dictionary<int, Color> _oriColors = new Dictionary<int, Color>();

	public float _KnockBackResistance
	{
		get
		{
			return GetStatusValue( ObjectStatusType.Total_KnockBackResistance );
		}
	}
	protected float _KnockBackResistanceOrig
	{
		get
		{
			return GetStatusValue( ObjectStatusType.Basic_KnockBackResistance );
		}

	}

	public float _MaxDownRes
	{
		get
		{
			return GetStatusValue( ObjectStatusType.Total_DownResistance );
		}
	}
	protected float _MaxDownResOrig
	{
		get
		{
			return GetStatusValue( ObjectStatusType.Basic_DownResistance );
		}
	}

	// 스킬 무적
	protected bool _isInvincible;
	protected bool _isFrameInvincible;
	protected float _currentInvincibleTime;
	protected float _invincivleTime;

	protected bool _isSkillInvincible;
	/// <summary>
	/// Three independent sources grant invincibility. _isInvincible is timed and counted down in
	/// Update, the frame flag is cleared at the start of every Update, and the skill flag stays set
	/// until it is switched off.
	/// </summary>
	public bool IsInvincible { get { return _isInvincible || _isSkillInvincible || _isFrameInvincible; } }



	public Constants.AbnormalType _CurrentAbnormal
	{
		get;
		protected set;
	}
	public float _CurAbnormalTime
	{
		get;
		protected set;
	}

	public Constants.DotDamagelType _CurrentDotDamage
	{
		get;
		protected set;
	}
	public float _CurDotDamageTime
	{
		get;
		protected set;
	}
	/// <summary>
	/// A priority table shared by all actors and built on first use. CheckAbleTakeBuff lets a lower
	/// number override a higher one. Stun and Magnet share level 2, and the three slow kinds share
	/// level 6.
	/// </summary>
	protected static Dictionary<Constants.AbnormalType, int> _stateAbnormalLevels = null;
	public static Dictionary<Constants.AbnormalType, int> _StateAbnormalLevels
	{
		get
		{
			if( _stateAbnormalLevels == null )
			{
				_stateAbnormalLevels = new Dictionary<Constants.AbnormalType, int>();

				_stateAbnormalLevels.Add( Constants.AbnormalType.Stone, 1 );
				_stateAbnormalLevels.Add( Constants.AbnormalType.Stun, 2 );
				_stateAbnormalLevels.Add( Constants.AbnormalType.Frozen, 3 );
				_stateAbnormalLevels.Add( Constants.AbnormalType.Fear, 4 );
				_stateAbnormalLevels.Add( Constants.AbnormalType.Sleep, 5 );
				_stateAbnormalLevels.Add( Constants.AbnormalType.Slow, 6 );
				_stateAbnormalLevels.Add( Constants.AbnormalType.Slow_Ice, 6 );
				_stateAbnormalLevels.Add( Constants.AbnormalType.Slow_Tree, 6 );
				_stateAbnormalLevels.Add( Constants.AbnormalType.Magnet, 2 );
			}

			return _stateAbnormalLevels;
		}
	}

	protected Dictionary<string, SimpleEffect> _selfEffects;
	public Dictionary<string, SimpleEffect> _SelfEffects
	{
		get
		{
			if( _selfEffects == null )
			{
				_selfEffects = new Dictionary<string, SimpleEffect>();
			}

			return _selfEffects;
		}
	}



	public float _CurDownValue;

	protected static float _CriticalDamageRatio = 989890f;

    /// <summary>
    /// Two orders of candidate yaw offsets in degrees. Row 0 tries positive angles first and row 1
    /// tries negative angles first, so picking a row at random varies which side a detour is tried
    /// on first.
    /// </summary>
    public static float[][] _angles = new float[][] {
            new float[]{80f,40f,-40f,-80f},
            new float[]{-70f,-35f,35f,70f}
    };


	/// <summary>
	/// Looks for a side step the nav mesh allows. It returns the unit direction toward the first
	/// candidate point that has a path. If none has a path, it returns the owner's right vector.
	/// </summary>
	public static Vector3 GetDetourDir(Actor owner)
	{
		Vector3 oriDirVec = owner.transform.right;
		float checkRadius = owner._Radius + 0.01f;

		// The integer overload of Random.Range excludes its maximum, so this yields row 0 or row
		// 1.
		int angleRandomLevel = UnityEngine.Random.Range( 0, 2 );

		for( int i = 0; i < _angles[angleRandomLevel].Length; i++ )
		{
			// The candidate point is just past the actor's radius (radius plus 0.01), in the
			// facing direction rotated by the offset.
			Vector3 newDir = owner.transform.position + 
				(owner.transform.rotation * Quaternion.Euler( new Vector3(0f, _angles[angleRandomLevel][i],0f) )) * Vector3.forward 
				* checkRadius;

			NavMeshPath NMpath = new NavMeshPath();

			// The walkable mask comes from the nav agent controller, so this needs Spawn to have
			// run first.
			bool calc = NavMesh.CalculatePath(owner.transform.position, newDir, owner._NavAgentController.walkableMask, NMpath );

			if( calc )
			{
				oriDirVec = ( newDir - owner.transform.position ).normalized;
				break;
			}
		}



		return oriDirVec;
	}
	/// <summary>
	/// Picks a random row and a random angle in it without any nav mesh check. The local array
	/// hides the static field of the same name.
	/// </summary>
	public static float GetDetourAngle(Actor owner)
	{
		float[] _angles = Actor._angles[UnityEngine.Random.Range(0, 2)];
		return _angles[UnityEngine.Random.Range(0, _angles.Length)];
	}

	// UpdateCondition, 캐릭터 정보
	public PositionChecker _PositionChecker
	{
		get; protected set;
	}


	// 기본 SetActor 부터 초기화가 정상적으로 일어났느냐
	public bool _IsSetParameter
	{
		get; protected set;
	}

	/// <summary>
	/// Update and LateUpdate return early until this is true. When the actor has a parts
	/// controller, its mesh must also be fully built.
	/// </summary>
	public override bool _IsCompleteCreate
	{
		get
		{
			if( _PartsController == null )
				return _IsSpawned && _IsSetParameter;
			else
				return _IsSpawned && _IsSetParameter && _PartsController._IsCompleteCreateMesh;
		}
	}



	#region Mono

	/// <summary>
	/// Creates every collection and sets base defaults. It does this before the virtual
	/// SetForceGroup and SetTypes run, so overrides of those can rely on the collections and
	/// overwrite the Undefined types.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		// Caches the component transform in the field that hides Component.transform, which the
		// rest of the class reads.
		transform = base.transform;

		// Traps get no position checker, and LateUpdate checks for null for that reason.
		if( !( this is TrapBase ) )
			_PositionChecker = new PositionChecker();


		_MySkills = new Dictionary<int, Skill>();

		// Projectile List
		_MyProjectiles = new Dictionary<int, Dictionary<int, Projectile>>();


		_ObjectType = Constants.ObjectType.Actor;




		_ThreatLevelList = new ThreatLevel( this );


		// 버프, 디버프
		_MyBuffs = new List<Buff>();
		_MyBuffCount = new Dictionary<int, int>();

		_ExistType = Constants.ActorExistType.Undefined;
		_SizeType = Constants.ActorSizeType.Undefined;

		_Height = 10.01f;

		_ForceGroup = Constants.ForceGroupType.None;
		_HostileForceGroup = Constants.ForceGroupType.None;
		_StateMachine = new StateMachine<Constants.ObjectState, object>();

		_IsSpawned = false;

		_IsSetParameter = false;
		_IsCombat = false;
		_ExtendSight = true;


		// State 
		_CurrentAbnormal = Constants.AbnormalType.None;
		_CurAbnormalTime = 0f;
		_CurrentDotDamage = Constants.DotDamagelType.None;
		_CurDotDamageTime = 0f;

		SetForceGroup();
		SetTypes();

		_combatValueShowOrderController = new CombatValueOrderController();
	}

	protected virtual void _Start()
	{
	}

	protected virtual void _Spawn()
	{
	}

	/// <summary>
	/// Sets up components on the mesh: it gets or adds AnimationMoving and links it back to this
	/// actor. It then collects the recolorable renderers, resets their color, and creates the color
	/// fader. It returns early when there is no mesh yet.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
		if( _PartsController == null )
			return;

		if( _PartsController._MeshObject == null )
			return;

		_AnimationMoving = _PartsController._MeshObject.GetComponent<AnimationMoving>();
		// Animation App Root 움직임 추가
		if( _AnimationMoving == null )
		{
			_AnimationMoving = _PartsController._MeshObject.AddComponent<AnimationMoving>();
		}
		_AnimationMoving._owner = this;
			


		// 평타 따위에 맞는 Color 적용 설정
		_DefaultRenderers = new List<Renderer>();
		// The true argument includes inactive children, so renderers that are hidden now are still
		// collected.
		Renderer[] childRenderers = _PartsController._MeshObject.GetComponentsInChildren<Renderer>(true);
		if( childRenderers != null )
		{
			// Renderers start at black, or at white for monsters in hard-mode field scenes.
			Color maintainColor = new Color( 0f, 0f, 0f );
			if( SceneManager.Instance.IsFieldScene() && IsMonster() && StageManager.Instance._IsHardMode )
			{
				maintainColor = new Color( 1f, 1f, 1f, 1f );
			}

			for(int i = 0; i < childRenderers.Length; ++i )
			{
				// Particle renderers are skipped, as is any material without a _Color property.
				// Reading Renderer.material gives each renderer its own material instance.
				if( childRenderers[i].GetComponent<ParticleSystem>() != null )
					continue;
				
				if( childRenderers[i].material.HasProperty("_Color" ) )
				{
					_DefaultRenderers.Add( childRenderers[i] );
					childRenderers[i].material.color = maintainColor;
				}
 			}
		}

		// Both faders start as the same instance over the mesh.
		_OriColorFader = _ColorFader = new ColorFader( _PartsController._MeshObject );
	}

	#endregion

	#region Projectile Manage
	/// <summary>
	/// Tracks live projectiles by skill code and then by unique code. A projectile with a repeated
	/// unique code replaces the earlier one under that skill, and null is ignored.
	/// </summary>
	public void AddProjectile( int skillCode, int uniqueCode, Projectile projectile )
	{
		if( projectile == null )
			return;

		if( !_MyProjectiles.ContainsKey( skillCode ) )
		{
			_MyProjectiles.Add( skillCode, new Dictionary<int, Projectile>() );
		}

		if( _MyProjectiles[ skillCode ].ContainsKey( uniqueCode ) )
		{
			_MyProjectiles[ skillCode ].Remove( uniqueCode );
		}

		_MyProjectiles[ skillCode ].Add( uniqueCode, projectile );
	}

	public void RemoveProjectile( int skillCode, int uniqueCode )
	{
		if( !_MyProjectiles.ContainsKey( skillCode ) )
			return;

		if( !_MyProjectiles[ skillCode ].ContainsKey( uniqueCode ) )
			return;

		_MyProjectiles[ skillCode ].Remove( uniqueCode );

		// Empty inner maps are removed, so a present skill key always means that skill has
		// projectiles in flight.
		if( _MyProjectiles[ skillCode ].Count == 0 )
		{
			_MyProjectiles.Remove( skillCode );
		}
	}
	#endregion

	#region Skill Manage

	/// <summary>
	/// Also removes entries whose skill is null, so later lookups through GetSkill and
	/// GetSkillCoolTime never return a null skill.
	/// </summary>
	public bool IsExistSkill( int skillCode )
	{
		if( _MySkills.ContainsKey( skillCode ) == true )
		{
			if( _MySkills[ skillCode ] == null )
			{
				_MySkills.Remove( skillCode );
				return false;
			}
			return true;
		}
		return false;

	}

	/// <summary>
	/// Starts a skill when it exists and IsUseAble allows it: the skill is reset and becomes
	/// _CurUsingSkill. It returns false otherwise and leaves the current skill unchanged.
	/// </summary>
	public virtual bool SetUsingSkill( int skillCode )
	{
		bool result = true;

		// 쿨타임이거나 존재하지 않으면
		if( !IsExistSkill( skillCode ) || ! _MySkills[ skillCode ].IsUseAble() )
		{
			result = false;
		}


		if( result == true )
		{
			_MySkills[ skillCode ].Reset();

			_CurUsingSkill = _MySkills[ skillCode ];
		}

		// For the hero, any positive code adds to the stage's rolling or skill counters. This runs
		// whether or not the skill started, and it classifies the use by whatever _CurUsingSkill
		// holds at this point.
		if( skillCode > 0 )
		{
			if( IsHero() )
			{
				if( _CurUsingSkill is IRollSkill )
				{
					FieldPlayManager.Instance._StagePlayingInfo._useRollingCount++;
				}
				else
				{
					FieldPlayManager.Instance._StagePlayingInfo._useSkillCount++;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Unknown skills report zero remaining cooldown.
	/// </summary>
	public float GetSkillCoolTime( int skillCode )
	{

		if( !IsExistSkill( skillCode ) )
			return 0f;
		return _MySkills[ skillCode ]._RemainCoolTime;
	}

	public Skill GetSkill( int skillCode )
	{
		if( !IsExistSkill( skillCode ) )
			return null;

		return _MySkills[ skillCode ];
	}

	public void DiactivePassiveSkillAll()
	{

	}

	 public void DiactivePassiveSkill( int skillCode )
	{

	}

	public void ActivePassiveSkillAll()
	{

	}

	public void ActivePassiveSkill( int skillCode )
	{

	}
	#endregion

	//	상태 제어할 수 있는지 체크하기
	public virtual bool CheckChangeDamageMotionState()
	{
		return true;
	}
	public virtual bool CheckChangeDirectionState()
	{
		return true;
	}
	public virtual bool CheckAbleOverlapState()
	{
		return true;
	}

	public virtual void InitActorParameter()
	{
	}

	/// <summary>
	/// Runs only once. The order matters: the state machine first, then root components that need
	/// the GameObject, then the mesh, and last the _Spawn hook for subclasses.
	/// </summary>
	public override void Spawn()
	{
		if( true == _IsSpawned )
			return;

		_IsSpawned = true;

		if( collider != null )
		{
			collider.enabled = true;
		}

		InitStateMachine();

		InitObjectRootComponent();

		_PartsController.SetMeshObject();

		// 스폰이 다완료된 후에 하고싶은거 이것 오버라이드 해서 처리
		_Spawn();
	}



	#region ObjectRoot Component
	/// <summary>
	/// Gets or adds the move controller and the NavMeshAgent on this GameObject. It then wraps the
	/// agent and lets the subclass configure it. _Radius and GetDetourDir depend on the controller
	/// created here.
	/// </summary>
	protected override void InitObjectRootComponent()
	{
		_MoveController = base.gameObject.GetComponent<ActorMoveController>();
		if( _MoveController == null )
		{
			_MoveController = base.gameObject.AddComponent<ActorMoveController>();
		}
		_MoveController.Init( this );

		// Audio Component
		InitAudioComponent();

		// NavAgent
		NavMeshAgent navMeshAg = base.gameObject.GetComponent<NavMeshAgent>();
		if (navMeshAg == null)
		{
			navMeshAg = base.gameObject.AddComponent<NavMeshAgent>();
		}
		_NavAgentController = new NavAgentController( navMeshAg );
		// Subclasses must override this; the base version only logs an error.
		InitNavMeshAgent();
	}

	protected virtual void InitAudioComponent()
	{
	}

	protected virtual void InitNavMeshAgent()
	{
		Debug.LogError("this method must overrid");
	}

	protected virtual void SetTypes()
	{
	}
	#endregion

	#region Combat
	/// <summary>
	/// Marks the actor as in combat. When _ExtendSight is set and total vision is under 10, it
	/// writes a Buff_Vision value derived from Basic_Vision alone, overwriting the current one.
	/// </summary>
	public virtual void StartCombat( bool extendSight = true )
	{
		// 태초 어그로,
		_IsCombat = true;


		if( _ExtendSight )
		{
			float visionValue = GetStatusValue( ObjectStatusType.Total_Vision );
			if( visionValue < 10f )
			{
				float basicVal = GetStatusValue( ObjectStatusType.Basic_Vision );
				float buffVal = GetStatusValue( ObjectStatusType.Buff_Vision );

				buffVal = 10f / basicVal - 10f ;

				SetStatusBuffValue( ObjectStatusType.Buff_Vision, buffVal );
			}
		}


	}

	public virtual void EndCombat()
	{
		_IsCombat = false;
    }

	#endregion

	#region Control
	public virtual void TakeTouchMove( TouchMoveEvent touchMoveEvent )
	{
	}
	#endregion

    #region Hit
	/// <summary>
	/// Applies a hit. Instant events use their raw value; every other type is cast to DamageEvent
	/// and goes through the damage formulas. HP is then lowered, and for Damage and
	/// ProjectileDamage events the proxy and sounds are triggered, followed by the hit effect and
	/// TakeDamageProcess.
	/// </summary>
	public override void TakeDamage( BuffEvent buffEvent, bool effect = true )
	{
		if (buffEvent == null) return;

		float resultDamage = 0f;
		float tempBeforeReduceDamage = 0f;
		bool tempCritical = false;

		// 버프 밸류는 결국 %
		if( (int)buffEvent._BuffEventType == (int)BuffEventType.Instant )
		{
			resultDamage = buffEvent._BuffValue;
		}
		else
		{
			resultDamage = CalcResultDamage( (DamageEvent)buffEvent, out tempCritical, out tempBeforeReduceDamage );
		}

        // The damage is truncated to an int, so 37.8 removes 37 HP.
        AddHp((int)(-resultDamage), buffEvent is NetDamageEvent);
		// While CachingFunction is warming up this actor type, the proxy message and the sounds
		// are skipped.
		if( AsyncCreateManager.Instance._CurCachingType != this.GetType() )
		{
			if (buffEvent._BuffEventType == BuffEventType.Damage || buffEvent._BuffEventType == BuffEventType.ProjectileDamage)
			{
				buffEvent._Target = this;       //캐싱된 캐릭이 피격당할때는 버프이벤트 안날림 (캐싱단계에서 의존성 문제)
				NetProxy.ObjectProxy.TakeDamage(resultDamage, tempCritical, (DamageEvent)buffEvent, false);		// 내 버프에 맞느냐를 메시지 날려서 확인해야 함

				//피격음 처리
				if (IsMonster() || IsPlayer())													// 몬스터,플레이어만 피격음 처리함
				{
					// A sound key of zero or below means there is no sound to play.
					if( 0 < _damageSoundPathKey )
					{
						PlayDamageSound(_damageSoundPathKey, 1f);
					}
				}
				else																			// 겜주인(플레이어 포함) 이외에 트랩이나 소환체 등은 hit sound 처리함
				{
					if( 0 < ((DamageEvent)buffEvent)._HitSoundPathKey )
					{
						PlayHitSound(((DamageEvent)buffEvent)._HitSoundPathKey, 1f);
					}
				}
			}
		}

        // BeatenEffect and TakeDamageProcess still run during caching.
        if (effect)
		    BeatenEffect(buffEvent, tempCritical);
		TakeDamageProcess( resultDamage, tempCritical, buffEvent );
	}

	/// <summary>
	/// Chooses the damage formula from the event's buff code. For codes outside the switch, the
	/// result is 0 with the hit flagged as critical.
	/// </summary>
	protected float CalcResultDamage( DamageEvent damageEvent, out bool critical, out float beforeReduce ) 
	{
		float resultDamage = 0f;

		switch( (BuffCodes)( damageEvent._BuffCode ) )
		{
			case BuffCodes.Damage_NormalAttack:
				resultDamage = CalNormalDamage( damageEvent, out critical, out beforeReduce );
				break;
			case BuffCodes.Damage_SkillAttack:
				resultDamage = CalSkillDamage( damageEvent, out critical, out beforeReduce );
				break;
			case BuffCodes.Damage_MonsterNormalAttack:
				resultDamage = CalMonsterNormalDamage( damageEvent, out critical, out beforeReduce );
				break;
			case BuffCodes.Damage_RaidBossAttack:
				resultDamage = CalBossAtkDamage( damageEvent, out critical, out beforeReduce );
				break;
			case BuffCodes.Damage_MaxHpPer:
				resultDamage = CalPercentDamage( damageEvent, out critical, out beforeReduce );
				break;
			case BuffCodes.Damage_PetSkill:
				resultDamage = CalPetDamage( damageEvent, out critical, out beforeReduce );
				break;
			default:
				critical = true;
				beforeReduce = damageEvent._BuffValue;
				break;
		}


		return resultDamage;
	}
	#region 평타
	/// <summary>
	/// Normal attack damage. It rolls for a critical, builds a critical multiplier and a reduction
	/// factor, adds boss and PvP bonuses to a random base roll, subtracts defense, applies shields,
	/// and keeps the result at 1 or more.
	/// </summary>
	private float CalNormalDamage(DamageEvent damageEvent, out bool critical, out float beforeReduce)
	{
        ObjectBase sender = damageEvent.GetRealOwner();

        // Without a resolvable attacker, the event's stored value is used as the damage.
        if (sender == null)
        {
            critical = false;
            beforeReduce = damageEvent._BuffValue;
            return damageEvent._BuffValue;
        }

        // 크리 판정 
        float rand = UnityEngine.Random.Range(1f, 101f);
        float res_crirate = GetStatusValue(ObjectStatusType.Total_ResCriticalProbability);
		// Unity's float Random.Range includes both ends. With a critical chance of 30 and a
		// resistance of 5, a hit is critical when the roll falls below 25, which is about 24 times
		// in 100.
		critical = rand < (damageEvent._CriProbability - res_crirate) ? true : false;

        // 크리 계수, 방어력
        float val = 1f;
		// The multiplier is 1 plus the attacker's critical attack minus this actor's critical
		// resistance. It is floored at 1 below, so resistance can cancel the bonus but never
		// shrink the hit.
		if( critical )
		{
			val += sender.GetStatusValue( ObjectStatusType.Total_CriticalAtk );
			val -= GetStatusValue( ObjectStatusType.Total_ResCriticalAtk );
		}

        // 상대에게 받는 피해 증가, 방어력
		float val2 = 1f - GetStatusValue( ObjectStatusType.Total_DamageReduction );

        //보스 몬스터 방어 시, 해당 타입의 기본 공격력만큼 피해 감소
        float bossReduceDmg = 0;
        // Against a boss, the attacker's flat boss attack plus weapon attack times the boss
        // percentage is added to the base roll.
        if (IsBossMonster())
        {
            bossReduceDmg = sender.GetStatusValue(ObjectStatusType.AddConst_BossAtk);
            float weaponAtk = sender.GetStatusValue(ObjectStatusType.Weapon_AtkBasic);
            float addpAtk = sender.GetStatusValue(ObjectStatusType.AddPer_BossAtk);

            bossReduceDmg += weaponAtk * addpAtk;
        }

        //pvp일 경우 pvp 공격력, 방어력 적용
		float pvpReduceDmg = 0;
		// A player defender that is not a boss gets the same kind of flat-plus-weapon addend from
		// the attacker's PvP stats.
		if( !IsBossMonster() && IsPlayer() )
		{
			float vconst = sender.GetStatusValue( ObjectStatusType.AddConst_PVPAtk );
			float weaponAtk = sender.GetStatusValue( ObjectStatusType.Weapon_AtkBasic );
			float pvpper = sender.GetStatusValue( ObjectStatusType.AddPer_PVPAtk );

			pvpReduceDmg = vconst + weaponAtk * pvpper;
		}


		val = Mathf.Max(1f, val);
		float totalReduceDamage = GetStatusValue(ObjectStatusType.Total_Def);
		// When the attacker is a player, this actor's PvP defense is added to its normal defense.
		if( sender.IsPlayer() )
		{
			float vconst = GetStatusValue( ObjectStatusType.AddConst_PVPDef );
			float weaponDef = GetStatusValue( ObjectStatusType.Armor_Def );
			float pvpper = GetStatusValue( ObjectStatusType.AddPer_PVPDef );

			totalReduceDamage += vconst + weaponDef * pvpper;
		}

		// The reduction factor is clamped so that damage reduction above 100% gives zero rather
		// than negative damage.
		val2 = Mathf.Max(0, val2);
		float dmg = UnityEngine.Random.Range(damageEvent._NormalAtkMin, damageEvent._NormalAtkMax);

		float trueDmg = sender.GetStatusValue( ObjectStatusType.Total_TrueDamage );


		// The full formula is max(1, (roll + boss + pvp) × formula − defense) × multiplier ×
		// factor + true damage. Example: roll 100, formula 1.5 and defense 50 give 100; a
		// multiplier of 1.5 and a factor of 0.8 make 120; adding 10 true damage gives 130.
		float orical = Mathf.Max(1f, ( dmg + bossReduceDmg + pvpReduceDmg) * damageEvent._FomulaValue - totalReduceDamage) 
			* val * val2 
			+ trueDmg;

		// beforeReduce records the value before shield buffs absorb part of it.
		beforeReduce = orical;
		orical = ReduceDamage(orical);
		orical = Mathf.Max(1f, orical );


		// Hits by the local hero raise the recorded best normal-attack damage.
		if( sender.IsPlayer() )
		{
			Player p = sender as Player;
			if( p._charSeq == CharacterManager.Instance._HeroSeq )
			{
				FightInfoManager.Instance._MaxNormalDamage = Mathf.Max( FightInfoManager.Instance._MaxNormalDamage, orical );
			}
		}

		return orical;
	}

    /// <summary>
    /// Skill damage. Only player attackers deal damage here, and any other attacker yields 0.
    /// Whether the hit is critical comes from the attacker's reserved list, not from a roll.
    /// </summary>
    protected float CalSkillDamage(DamageEvent damageEvent, out bool critical, out float beforeReduce) 
	{
		ObjectBase sender = damageEvent.GetRealOwner();

		if( sender == null )
		{
			critical = false;
			beforeReduce = damageEvent._BuffValue;
			return damageEvent._BuffValue;
		}

		if( !sender.IsPlayer() )
		{
			critical = false;
			beforeReduce = damageEvent._BuffValue;
			return 0;
		}

		Player playerObj = sender as Player;
		// The lookup uses the event's base code, so each skill code listed on the attacker makes
		// that skill's hits critical.
		critical = playerObj._reserveCriticalSkillList.Contains( damageEvent._MakeBaseCode );
		// 크리 판정은 버프에서 한번에 처리하는걸로 국한한다.

		// 크리 계수, 방어력, 방어력 있나 체크...
		float val = 1f;
		if( critical )
		{
			val += sender.GetStatusValue( ObjectStatusType.Total_SkillCriticalAtk );
			val -= GetStatusValue( ObjectStatusType.Total_ResSkillCriticalAtk );
		}
		// 상대 방어력, 스킬 방어력
		float val2 = 1f - GetStatusValue( ObjectStatusType.Total_DamageReduction );
		// Skill-specific damage reduction stacks with general reduction before the factor is
		// floored at 0.
		val2 -= GetStatusValue( ObjectStatusType.Add_SkillDamageReduction );

        // This skill attack term is the attacker's skill attack minus this actor's skill-attack
        // resistance, never below 0.
        float finalAtk = sender.GetStatusValue(ObjectStatusType.Total_SkillAtk);
		finalAtk -= GetStatusValue( ObjectStatusType.Total_ResSkillAtk );
		finalAtk = Mathf.Max( 0, finalAtk );
		val = Mathf.Max(1f, val);
		float totalReduceDamage = GetStatusValue(ObjectStatusType.Total_Def);
		if( sender.IsPlayer() )
		{
			float vconst = GetStatusValue( ObjectStatusType.AddConst_PVPDef );
			float weaponDef = GetStatusValue( ObjectStatusType.Armor_Def );
			float pvpper = GetStatusValue( ObjectStatusType.AddPer_PVPDef );

			totalReduceDamage += vconst + weaponDef * pvpper;
		}
		val2 = Mathf.Max(0, val2);

		float dmg = UnityEngine.Random.Range(damageEvent._NormalAtkMin, damageEvent._NormalAtkMax);
		float trueDmg = sender.GetStatusValue( ObjectStatusType.Total_TrueDamage );

		// The formula is buffValue × skillAtk + max(1, roll × formula − defense) × multiplier ×
		// factor + true damage. Example: 2 × 50 = 100, plus max(1, 80 × 1 − 30) = 50 at
		// multipliers of 1, gives 150.
		float orical = damageEvent._BuffValue * finalAtk + Mathf.Max(1f, dmg * damageEvent._FomulaValue - totalReduceDamage) 
			* val * val2 
			+ trueDmg;

		beforeReduce = orical;
		orical = ReduceDamage(orical);
		orical = Mathf.Max(1f, orical );

		return orical;
	}

	/// <summary>
	/// Raid boss damage uses the same critical roll and skill-attack term as the formulas above,
	/// but it has no boss, PvP or true damage addends and no PvP defense.
	/// </summary>
	protected float CalBossAtkDamage(DamageEvent damageEvent, out bool critical, out float beforeReduce) 
    {
        ObjectBase sender = damageEvent.GetRealOwner();

        if (sender == null)
        {
            critical = false;
            beforeReduce = damageEvent._BuffValue;
            return damageEvent._BuffValue;
        }

        // 크리 판정 
        float rand = UnityEngine.Random.Range(1f, 101f);
        float res_crirate = GetStatusValue(ObjectStatusType.Total_ResCriticalProbability);
        critical = rand < (damageEvent._CriProbability - res_crirate) ? true : false;

        // 크리 계수, 방어력
        float val = 1f;
		if( critical )
		{
			val += sender.GetStatusValue( ObjectStatusType.Total_CriticalAtk );
			val -= GetStatusValue( ObjectStatusType.Total_ResCriticalAtk );
		}

        // 상대에게 받는 피해 증가, 방어력
		float val2 = 1f - GetStatusValue( ObjectStatusType.Total_DamageReduction );

        float totalReduceAtk = sender.GetStatusValue(ObjectStatusType.Total_SkillAtk);
		totalReduceAtk -= GetStatusValue( ObjectStatusType.Total_ResSkillAtk );
		totalReduceAtk = Mathf.Max( 0, totalReduceAtk );
		val = Mathf.Max(1f, val);
		float totalReduceDamage = GetStatusValue(ObjectStatusType.Total_Def);
		val2 = Mathf.Max(0, val2);

		float dmg = UnityEngine.Random.Range(damageEvent._NormalAtkMin, damageEvent._NormalAtkMax);


		float orical = damageEvent._BuffValue * totalReduceAtk + Mathf.Max(1f, dmg * damageEvent._FomulaValue - totalReduceDamage) 
			* val * val2;

		beforeReduce = orical;
		orical = ReduceDamage(orical);
		orical = Mathf.Max(1f, orical );

		return orical;
	}

	/// <summary>
	/// Monster normal attack damage. Unlike the other formulas, the defense-reduced part and the
	/// final result are floored at 0, so a fully defended hit can deal no damage.
	/// </summary>
	protected float CalMonsterNormalDamage(DamageEvent damageEvent, out bool critical, out float beforeReduce)
	{
        ObjectBase sender = damageEvent.GetRealOwner();

        if (sender == null)
        {
            critical = false;
            beforeReduce = damageEvent._BuffValue;
            return damageEvent._BuffValue;
        }

        // 크리 판정 
        float rand = UnityEngine.Random.Range(1f, 101f);
        float res_crirate = GetStatusValue(ObjectStatusType.Total_ResCriticalProbability);
		critical = rand < (damageEvent._CriProbability - res_crirate) ? true : false;

        // 크리 계수, 방어력
		float val = 1f;
		if( critical )
		{
			val += sender.GetStatusValue( ObjectStatusType.Total_CriticalAtk );
			val -= GetStatusValue( ObjectStatusType.Total_ResCriticalAtk );
		}

        // 상대에게 받는 피해 증가, 방어력
		float val2 = 1f - GetStatusValue( ObjectStatusType.Total_DamageReduction );

        float totalReduceAtk = sender.GetStatusValue(ObjectStatusType.None);
		totalReduceAtk -= GetStatusValue( ObjectStatusType.Total_ResSkillAtk );
		totalReduceAtk = Mathf.Max( 0, totalReduceAtk );
		val = Mathf.Max(1f, val);
		float totalReduceDamage = GetStatusValue(ObjectStatusType.Total_Def);
		val2 = Mathf.Max(0, val2);

		float dmg = UnityEngine.Random.Range(damageEvent._NormalAtkMin, damageEvent._NormalAtkMax);


		float orical = damageEvent._BuffValue * totalReduceAtk + Mathf.Max(0, dmg * damageEvent._FomulaValue - totalReduceDamage) 
			* val * val2;

		beforeReduce = orical;
		orical = ReduceDamage(orical);
		orical = Mathf.Max(0, orical );

		return orical;
	}

	/// <summary>
	/// Damage as a share of this actor's total max HP, reduced by general and trap damage
	/// reduction. It is never critical, and shields are not consulted.
	/// </summary>
	protected float CalPercentDamage(DamageEvent damageEvent, out bool critical, out float beforeReduce)
	{
		critical = false;
		float dmg = 0;
		float totalMaxHp = GetStatusValue(ObjectStatusType.Total_MaxHP);
		float percent = damageEvent._BuffValue * 100.01f;

        float reduceDmgPer = GetStatusValue(ObjectStatusType.Total_DamageReduction);
        reduceDmgPer += GetStatusValue(ObjectStatusType.Total_TrapDamageReduction);

		dmg = totalMaxHp * percent * (1f - reduceDmgPer);

		beforeReduce = dmg;
		// The result is floored at 1, including when combined reductions exceed 100% and the
		// product turns negative.
		dmg = Mathf.Max(1, dmg);

		return dmg;
	}

	/// <summary>
	/// Pet skill damage is never critical. The event value is added flat to the defense-reduced
	/// roll, which is scaled by general and pet-skill reduction. Example: 20 + max(1, 60 × 1 − 20)
	/// × 0.5 = 40.
	/// </summary>
	protected float CalPetDamage( DamageEvent damageEvent, out bool critical, out float beforeReduce )
	{
		ObjectBase sender = damageEvent.GetRealOwner();

		if( sender == null )
		{
			critical = false;
			beforeReduce = damageEvent._BuffValue;
			return damageEvent._BuffValue;
		}

		critical = false;

		float reductionPer = 1f - GetStatusValue( ObjectStatusType.Total_DamageReduction );
		reductionPer -= GetStatusValue( ObjectStatusType.Total_PetSkillDamageReduction );
		reductionPer = Mathf.Max(0, reductionPer);

		float totalReduceDamage = GetStatusValue(ObjectStatusType.Total_Def);

		float dmg = UnityEngine.Random.Range(damageEvent._NormalAtkMin, damageEvent._NormalAtkMax);


		float orical = damageEvent._BuffValue + Mathf.Max(1f, dmg * damageEvent._FomulaValue - totalReduceDamage) 
			* reductionPer;

		beforeReduce = orical;
		orical = ReduceDamage(orical);
		orical = Mathf.Max(1f, orical );

		return orical;
	}
	#endregion

	/// <summary>
	/// Passes the damage through every WaterShield and ManaShield buff in list order, and each
	/// shield works on the previous shield's output. Other shield buffs are ignored here.
	/// </summary>
	public float ReduceDamage( float damage )
	{
		float result = damage;
		bool play = false;

		for( int i = 0, cnt = _MyBuffs.Count; i < cnt; ++i )
		{
			ShieldBuff shieldBuff = _MyBuffs[i] as ShieldBuff;
			if( shieldBuff == null )
				continue;

			switch( (BuffCodes)shieldBuff._BuffCode )
			{
				case BuffCodes.WaterShield:
				case BuffCodes.ManaShield:
					play = true;
					result = shieldBuff.CalcReduceDamage( result );
					break;
			}
		}

		// The absorb sound plays once per hit, however many shields took part.
		if( play )
		{
			OBTARIX.SoundManager.Instance.Play( 453701 , 1f, false, MagnifyType.None );
		}
		return result;
	}

	protected virtual float GetConstDamage()
	{
		return 0f;
	}

	protected virtual float GetAddReduce()
	{
		return 0f;
	}

	/// <summary>
	/// After damage, a player's normal or power attack on a non-trap actor may apply the player's
	/// abnormal passive. This happens only while the target has no abnormal and no damage-over-time
	/// state.
	/// </summary>
	public virtual void TakeDamageProcess( float resultDamage, bool critical, BuffEvent buffEvt, Vector3? effectPosition = null )
	{
		if( buffEvt == null )
			return;

		// The exist type is a flag set, so this tests for the Trap flag rather than comparing for
		// equality.
		if( !GameUtil.IsMarked( ( int )this._ExistType, (int)( Constants.ActorExistType.Trap ) ) )
		{
			ObjectBase sender = buffEvt.GetRealOwner();
			if( sender != null && sender != this && sender.IsPlayer() )
			{
				switch( buffEvt._SourceType )
				{
					case BuffSourceType.NormalAttack:
					case BuffSourceType.PowerAttack:
						if( _CurrentAbnormal != Constants.AbnormalType.None ||
							_CurrentDotDamage != Constants.DotDamagelType.None )
							return;
						Player player = buffEvt.GetRealOwner() as Player;

						if(player != null)
						{
							// The passive is chosen from the critical flag, and it is not applied
							// during cache warm-up.
							BuffEvent abnormalBuff = player.GetAbnormalPassive( critical);
							
							if( AsyncCreateManager.Instance._CurCachingType != this.GetType() )
							{
								if( abnormalBuff != null )
								{
									TakeBuff( abnormalBuff );
								}
							}
						}
						break;
					default:
						break;
				}
			}
		}
	}

	/// <summary>
	/// Shows the floating damage number. Type 1 is the viewer's own side and appears above the
	/// head. Type 2 covers everyone else and appears at the hit point. Play types outside the
	/// switch show nothing.
	/// </summary>
	public void ShowCombatValue( float resultDamage, bool critical, BuffEvent buffEvt, Vector3? effectPosition = null )
	{
		int showType = 0;
		// Which actors count as the own side depends on the play mode. In Local mode it is the
		// hero and AI heroes and puppets, in Party mode the hero and puppets, and in PVP only the
		// hero.
		switch( GameInfo.Instance._FieldPlayType )
		{
			case FieldPlayType.Local:
				if( IsHero() || IsAIHero() || IsAIPuppet() )
				{
					showType = 1;
				}
				else
				{
					showType = 2;
				}
				break;
			case FieldPlayType.Party:
				if( IsHero() || IsPuppet() )
				{
					showType = 1;
				}
				else
				{
					showType = 2;
				}
				break;
			case FieldPlayType.PVP:
				if( IsHero() )
				{
					showType = 1;
				}
				else
				{
					showType = 2;
				}
				break;
		}

		// The camera manager's camera takes precedence over Camera.main. Without either camera,
		// nothing is shown.
		Camera camera = Camera.main;
		if( CameraManager.Instance._mainCamera != null )
		{
			camera = CameraManager.Instance._mainCamera._camera;
		}

		if( camera != null )
		{
			switch( showType )
			{
				case 1:
				{
					if( critical )
					{
						if( AsyncCreateManager.Instance._CurCachingType != this.GetType() )
						{
							// Own-side numbers are anchored above the actor at _Height, and
							// criticals pass the extra flag. The value is truncated to an int.
							this._CombatValueShowOrderController.Create( UICtnCombatValueBase.UIType.Damage, 1f, this, new Vector3( 0f, _Height, 0f ), (int)( resultDamage ), UICtnCombatValueBase.MoveType.Linear, 0f, true );
						}
					}
					else
					{
						if( AsyncCreateManager.Instance._CurCachingType != this.GetType() )
						{
							this._CombatValueShowOrderController.Create( UICtnCombatValueBase.UIType.Damage, 1f, this, new Vector3( 0f, _Height, 0f ), (int)( resultDamage ), UICtnCombatValueBase.MoveType.Linear );
						}
					}
                    break;
				}
				case 2:
				{
					const float HIT_EFFECT_DISTANCE = 0.03f;
					// The default anchor sits just above the feet, at a height of min(0.03,
					// _Height). A supplied effectPosition replaces it.
					Vector3 hitEffectPos = transform.position + new Vector3( 0f, Mathf.Min( HIT_EFFECT_DISTANCE, _Height ), 0f );

                    if (effectPosition != null)
                    {
                        hitEffectPos = effectPosition.Value;
                    }

					BuffSourceType sourceType = buffEvt._SourceType;
					// Damage from pets always uses the skill style of number.
					if( buffEvt.GetRealOwner() != null )
					{
						if( buffEvt.GetRealOwner().IsPet() )
						{
							sourceType = BuffSourceType.Skill;
						}
					}

					switch( sourceType )
					{
						case BuffSourceType.Skill:
						case BuffSourceType.Invoke:
							if( critical )
							{
								if( AsyncCreateManager.Instance._CurCachingType != this.GetType() )
								{
									_CombatValueShowOrderController.Create( UICtnCombatValueBase.UIType.CriticalSkill, 1f, hitEffectPos, (int)( resultDamage ), UICtnCombatValueBase.MoveType.Animation );
								}
							}
							else
							{
								if( AsyncCreateManager.Instance._CurCachingType != this.GetType() )
								{
									_CombatValueShowOrderController.Create( UICtnCombatValueBase.UIType.SkillAtk, 1f, hitEffectPos, (int)( resultDamage ), UICtnCombatValueBase.MoveType.Animation );
								}
							}
							break;
						default:
							if( critical )
							{
								if( AsyncCreateManager.Instance._CurCachingType != this.GetType() )
								{
									_CombatValueShowOrderController.Create( UICtnCombatValueBase.UIType.CriticalAtk, 1f, hitEffectPos, (int)( resultDamage ), UICtnCombatValueBase.MoveType.Animation );
								}
							}
							else
							{
								if( AsyncCreateManager.Instance._CurCachingType != this.GetType() )
								{
									_CombatValueShowOrderController.Create( UICtnCombatValueBase.UIType.NormalAtk, 0f, hitEffectPos, (int)( resultDamage ), UICtnCombatValueBase.MoveType.Animation );
								}
							}
							break;
					}
				}
				break;
			}

		}
	}
	#endregion

	#region Buff Manage

	#region Add Buff
	/// <summary>
	/// Entry point for incoming buffs. It returns null when CheckAbleTakeBuff rejects the event or
	/// BuffMaker builds nothing. Otherwise it returns the new buff after processing.
	/// </summary>
	public override Buff TakeBuff( BuffEvent buffEvent )
	{
		if( !CheckAbleTakeBuff( buffEvent ) )
		{
			return null;
		}
		// For this fixed set of buff codes, a copy of the event is kept in _TempEvent.
		if (buffEvent._BuffCode == 330120003 || buffEvent._BuffCode == 330120005 || buffEvent._BuffCode == 330120006 || buffEvent._BuffCode == 330120001 || buffEvent._BuffCode == 330120004 || buffEvent._BuffCode == 330120002 ||//데스나이트
			buffEvent._BuffCode == 330130001 || buffEvent._BuffCode == 330130005 || buffEvent._BuffCode == 330130009)
		{
			_TempEvent = buffEvent.Clone();	// 여기서 복사하는걸까 state가 진행되면 어차피 skill 정보를 받아오지 않는데.
		}

		Buff newBuff = BuffMaker.MakeBuff( buffEvent, this );

		// 그냥 빈 버프임 (버프 도중 새로 생기는 버프 처리)
		if( newBuff != null )
		{
			TakeBuffProcess( newBuff );
        }

		return newBuff;
	}

    /// <summary>
    /// Installs a new buff according to its overlap rule. Afterward it attaches the visual effect,
    /// sets abnormal or damage-over-time flags, and rescales current HP or MP when a max-value buff
    /// changes the maximum. A buff that is already finished is ignored.
    /// </summary>
    public override void TakeBuffProcess( Buff newBuff ) // 내 버프가 걸리는 것
	{
		// 새로만들어지는 새 버프 처리
		if( !newBuff._IsFinished )
		{
			// 새로운 버프의 효과를 실행 (update가 실행되기 전 있는 버프 효과를 제거)
			float prevMaxHp = _MaxHp;
			// The old maximums are captured before any Apply so the ratio can be computed
			// afterward.
			float prevMaxMp = _MaxMp;

			bool canApplyOverlap = false;

			if( newBuff._BuffOverlap != null )
			{
				switch( newBuff._BuffOverlap._Type )
				{
					// Ignore adds the new buff alongside any existing ones.
					case BuffOverlapType.Ignore:
						// 무시
						break;
					// Replace removes the first existing buff with the same key through
					// RemoveBuffProcess, then adds the new one. The loop stops right after the
					// removal, so the changing list is not iterated further.
					case BuffOverlapType.Replace:
						// 이전 것 제거
						for( int i = 0; i < _MyBuffs.Count; i++ )
						{
							if( _MyBuffs[ i ]._BuffOverlap != null )
							{
								if( _MyBuffs[ i ]._BuffOverlap._Key == newBuff._BuffOverlap._Key )
								{
									RemoveBuffProcess( _MyBuffs[ i ] );



									canApplyOverlap = false;
									break;
								}
							}
						}
						break;
					// Merge folds the new buff into the first match and reapplies it. The new buff
					// is then not added, and _MyBuffCount does not grow.
					case BuffOverlapType.Merge:
						// 이전 것과 합침
						for( int i = 0; i < _MyBuffs.Count; i++ )
						{
							if( _MyBuffs[ i ]._BuffOverlap != null )
							{
								if( _MyBuffs[ i ]._BuffOverlap._Key == newBuff._BuffOverlap._Key )
								{
									_MyBuffs[ i ].UnApply();
									_MyBuffs[ i ].Merge( newBuff );
									_MyBuffs[ i ].Apply();

									canApplyOverlap = true;
									break;
								}
							}
						}
						break;
				}
			}


			// An Ignore buff, a Replace buff, and a Merge buff that found no match are all
			// applied, counted and stored here.
			if( !canApplyOverlap )
			{
				newBuff.Apply();

				// 카운트 (임시)
				if( _MyBuffCount.ContainsKey( newBuff._BuffCode ) )
				{
					_MyBuffCount[ newBuff._BuffCode ]++;
				}
				else
				{
					_MyBuffCount.Add( newBuff._BuffCode, 1 );
				}

				_MyBuffs.Add( newBuff );
			}

			// 버프 이펙트 처리
			AttachBuffEffect( newBuff._BuffCode );

			// 슬로우의 버프코드는 3개, 데브리스 3개 상태가 완전히 변경 
			Constants.AbnormalType checkAbnormal = Constants.AbnormalType.None;
			Constants.DotDamagelType checkDD = Constants.DotDamagelType.None;
			// Only slow, poison, fire and bleeding codes produce state flags; shield and
			// movement-clear codes leave both unchanged.
			switch( (BuffCodes)( newBuff._BuffCode ) )
			{
				case BuffCodes.Slow:
					checkAbnormal = Constants.AbnormalType.Slow;
					checkDD = Constants.DotDamagelType.None;
					break;
				case BuffCodes.Slow_Ice:
					checkAbnormal = Constants.AbnormalType.Slow_Ice;
					checkDD = Constants.DotDamagelType.None;
					break;
				case BuffCodes.Slow_Tree:
					checkAbnormal = Constants.AbnormalType.Slow_Tree;
					checkDD = Constants.DotDamagelType.None;
					break;


					
				case BuffCodes.Poison2:
				case BuffCodes.Poison:
					checkAbnormal = Constants.AbnormalType.None;
					checkDD = Constants.DotDamagelType.Poison;
					break;
				case BuffCodes.FireDot:
					checkAbnormal = Constants.AbnormalType.None;
					checkDD = Constants.DotDamagelType.FireDot;
					break;
				case BuffCodes.Bleeding:
					checkAbnormal = Constants.AbnormalType.None;
					checkDD = Constants.DotDamagelType.Bleeding;
					break;





				case BuffCodes.WaterShield:
					checkAbnormal = Constants.AbnormalType.None;
					checkDD = Constants.DotDamagelType.None;
					break;

				case BuffCodes.ManaShield:
					checkAbnormal = Constants.AbnormalType.None;
					checkDD = Constants.DotDamagelType.None;
					break;

				
				case BuffCodes.InvokeShield:
					checkAbnormal = Constants.AbnormalType.None;
					checkDD = Constants.DotDamagelType.None;
					break;


				case BuffCodes.MovementSpeed_Clear:
					checkAbnormal = Constants.AbnormalType.None;
					checkDD = Constants.DotDamagelType.None;
					break;
			}

			if( checkAbnormal != Constants.AbnormalType.None )
			{
				SetCurAbnormal( checkAbnormal, true );
			}
			if( checkDD != Constants.DotDamagelType.None )
			{
				SetCurDotDamage( checkDD, true );
			}

			float prevMaxValue = 0f;
			// For this buff code, current HP or MP is scaled to keep its ratio to the new maximum.
			// For example, 500 of 1000 becomes 600 when the maximum rises to 1200.
			if( newBuff._BuffCode == 330110001 )
			{
				switch( (ObjectStatusType)( newBuff._StatusCode ) )
				{
					case ObjectStatusType.AddConst_MaxHP:
					case ObjectStatusType.AddPer_MaxHP:
						prevMaxValue = prevMaxHp;
						SetHp( (int)( _CurrentHp * ( _MaxHp / prevMaxValue ) ) );
						break;
					case ObjectStatusType.AddConst_MaxMP:
					case ObjectStatusType.AddPer_MaxMP:
						prevMaxValue = prevMaxMp;
						SetMp( (int)( _CurrentMp * ( _MaxMp / prevMaxValue ) ) );
						break;
				}
			}
		}
	}

    /// <summary>
    /// Maps a buff code to an effect slot key, a resource key, and a placement action that runs
    /// after creation. It then creates or reactivates the effect when needed. Codes with no case do
    /// nothing.
    /// </summary>
    public void AttachBuffEffect( int buffCode)
	{
		string key = string.Empty;
		int resKey = 0;
		// Each lambda captures its key and looks the effect up again when it runs, because the
		// effect only exists after CreateSelfEffect.
		System.Action addAfterAction = null;

		switch( (BuffCodes)buffCode )
		{
			case BuffCodes.Slow:
			{
				key = "slow";
				resKey = (int)Constants.CommonActorEffectPath.EffectPath( Constants.CommonActorEffectPrefab.SlowEffect );
				addAfterAction = () =>
				{
					if( !_SelfEffects.ContainsKey( key ) )
						return;

					if( _SelfEffects[ key ] == null )
						return;

					_SelfEffects[ key ]._RootObject.transform.position = GetBottomPosition();
				};
				break;
			}
			case BuffCodes.Slow_Ice:
			{
				key = "slow_ice";
				resKey = (int)Constants.CommonActorEffectPath.EffectPath( Constants.CommonActorEffectPrefab.SlowIceEffect );
				addAfterAction = () =>
				{
					if( !_SelfEffects.ContainsKey( key ) )
						return;

					if( _SelfEffects[ key ] == null )
						return;

					Vector3 pos = GetBottomPosition();
					_SelfEffects[ key ]._RootObject.transform.position = new Vector3( pos.x, pos.y + this._Height * 0.5f, pos.z);
				};
				break;
			}
			case BuffCodes.Slow_Tree:
			{
				key = "slow_tree";
				resKey = (int)Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.SlowTreeEffect);
				addAfterAction = () =>
				{
					if( !_SelfEffects.ContainsKey( key ) )
						return;

					if( _SelfEffects[ key ] == null )
						return;

					_SelfEffects[ key ]._RootObject.transform.position = GetBottomPosition();
				};
				break;
			}


			case BuffCodes.Poison:
			case BuffCodes.Poison2:
			{
				switch( (BuffCodes)buffCode )
				{
					case BuffCodes.Poison:
						key = "poison";
						resKey = (int)Constants.CommonActorEffectPath.EffectPath( Constants.CommonActorEffectPrefab.PoisonEffect );
						break;
					case BuffCodes.Poison2:
						key = "poison2";
						resKey = (int)Constants.CommonActorEffectPath.EffectPath( Constants.CommonActorEffectPrefab.Poison2Effect );
						break;
				}
				addAfterAction = () =>
				{
					if( !_SelfEffects.ContainsKey( key ) )
						return;

					if( _SelfEffects[ key ] == null )
						return;

					_SelfEffects[ key ]._RootObject.transform.position = GetBottomPosition();
					if( _SelfEffects[ key ]._ParticleController != null ) 
					{
						for( int i = 0, cnt = _SelfEffects[ key ]._ParticleController._ParticleSystems.Count; i < cnt; i++ )
						{                                                
							// Poison particles are switched to looping so the effect lasts as long
							// as the buff.
							_SelfEffects[ key ]._ParticleController._ParticleSystems[ i ].loop = true;
						}
					}
				};
				break;
			}
			case BuffCodes.FireDot:
			{
				key = "firedot";
				resKey = (int)Constants.CommonActorEffectPath.EffectPath( Constants.CommonActorEffectPrefab.FireDotEffect );
				addAfterAction = () =>
				{
					if( !_SelfEffects.ContainsKey( key ) )
						return;

					if( _SelfEffects[ key ] == null )
						return;

					Vector3 pos = GetBottomPosition();
					_SelfEffects[ key ]._RootObject.transform.position = new Vector3( pos.x, pos.y + this._Height * 0.5f, pos.z);
				};
				break;
			}
			case BuffCodes.Bleeding:
			{
				key = "bleeding";
				resKey = (int)Constants.CommonActorEffectPath.EffectPath( Constants.CommonActorEffectPrefab.BleedingEffect );
				addAfterAction = () =>
				{
					if( !_SelfEffects.ContainsKey( key ) )
						return;

					if( _SelfEffects[ key ] == null )
						return;

					Vector3 pos = GetBottomPosition();
					_SelfEffects[ key ]._RootObject.transform.position = new Vector3( pos.x, pos.y + this._Height * 0.5f, pos.z);
				};
				break;
			}

			case BuffCodes.WaterShield:
			{
				key = "watershield";

				resKey = PetUndineEffect.GetEffectPathKey( "shield" );
				addAfterAction = () =>
				{
					if( !_SelfEffects.ContainsKey( key ) )
						return;

					if( _SelfEffects[ key ] == null )
						return;

					_SelfEffects[ key ]._RootObject.transform.position = GetBottomPosition();
				};
				break;
			}

			case BuffCodes.InvokeShield:
			{
				key = "invokeshield";
				resKey = 567884;
				addAfterAction = () =>
				{
					if( !_SelfEffects.ContainsKey( key ) )
						return;

					if( _SelfEffects[ key ] == null )
						return;

					_SelfEffects[ key ]._RootObject.transform.position = GetBottomPosition();
				};
				break;
			}

			case BuffCodes.MovementSpeed_Clear:
			case BuffCodes.MovementSpeed_Clear_Npc:
			{
				key = "movement_clear";
				resKey = 550137;
				addAfterAction = () =>
				{
					if( !_SelfEffects.ContainsKey( key ) )
						return;
					if( _SelfEffects[ key ] == null )
						return;

					// Parenting to the actor briefly resets the effect's local pose to the actor's
					// origin, rotation and unit scale. The effect is then moved back under the
					// EffectManager object.
					_SelfEffects[ key ].SetParent( transform );
					_SelfEffects[ key ]._RootObject.transform.localPosition = Vector3.zero;
					_SelfEffects[ key ]._RootObject.transform.localRotation = Quaternion.identity;
					_SelfEffects[ key ]._RootObject.transform.localScale = Vector3.one;
					_SelfEffects[ key ].SetParent( EffectManager.Instance.gameObject.transform );
					if( _SelfEffects[ key ]._ParticleController != null ) 
					{
						for( int i = 0, cnt = _SelfEffects[ key ]._ParticleController._ParticleSystems.Count; i < cnt; i++ )
						{                                                
							_SelfEffects[ key ]._ParticleController._ParticleSystems[ i ].loop = true;
						}
					}

				};
				break;
			}
		}

		if( !string.IsNullOrEmpty( key ) )
		{
			// 딕셔너리에 미리 만들어 놓는다.
			if( !_SelfEffects.ContainsKey( key ) )
			{
				// A null placeholder is reserved so the checks below can index the slot directly.
				_SelfEffects.Add( key, null );
			}

			// 이펙트 생성 조건 검사
			bool createCondition = false;
			// 히어로일 때
			if( IsHero() )
			{
				// 버프 이펙트가 비어있거나 비활성중인지 검사
				if( _SelfEffects[ key ] == null || !_SelfEffects[ key ]._RootObject.activeInHierarchy )
				{
					// 현재 해당 버프가 한개라도 있으면
					if( _MyBuffCount[ buffCode ] >= 1 )
					{
						// For the hero, the effect is only created while at least one buff with
						// this code is counted.
						createCondition = true;
					}
				}
			}
			else
			{
				// 버프 이펙트가 비어있거나 비활성중인지 검사
				if( _SelfEffects[ key ] == null || !_SelfEffects[ key ]._RootObject.activeInHierarchy )
				{
					// Other actors create the effect whenever the slot is empty or its object is
					// inactive.
					createCondition = true;
				}
			}

			// 생성 조건 검사가 완료되었을 때
			if( createCondition )
			{
				CreateSelfEffect( key, resKey, addAfterAction );
			}
		}
	}

	/// <summary>
	/// Creates the effect for a slot if it is empty, activates it under the EffectManager object,
	/// runs the placement action, and then pins it to the actor with a TraceObject.
	/// </summary>
	protected void CreateSelfEffect( string key, int pathKey, System.Action afterAction )
	{
		if( _SelfEffects[ key ] == null )
		{
			// The effect is created under this actor's transform, using the string argument the
			// effect manager expects.
			_SelfEffects[ key ] = EffectManager.Instance.CreateEffect( 
				pathKey,
				"AssetBundleCacheAutoDelete",
				this.transform );
		}

		// When creation produced nothing, the method returns without activating or tracing
		// anything.
		if( !_SelfEffects.ContainsKey(key) || _SelfEffects[key] == null )
		{
			Dictionary<string, SimpleEffect>.Enumerator it = _SelfEffects.GetEnumerator();
			while(it.MoveNext())
			{
				if( it.Current.Value == null )
				{
					continue;
				}

				_SelfEffects[ it.Current.Key ] = it.Current.Value;

				break;
			}

			return;
		}

		_SelfEffects[ key ]._RootObject.SetActive( true );
		_SelfEffects[ key ].SetParent( EffectManager.Instance.gameObject.transform );

		if( afterAction != null )
		{
			// Placement has to run before the offset below is measured, because TraceObject keeps
			// whatever offset exists at that moment.
			afterAction();
		}

		TraceObject tr = _SelfEffects[ key ]._RootObject.GetComponent<TraceObject>();
		if( tr == null )
		{
			tr = _SelfEffects[ key ]._RootObject.AddComponent<TraceObject>();
		}

		// The effect follows the "Bip001" bone when the model has one, otherwise the actor's root
		// transform.
		Transform trs = GameUtil.FindTransformByName( transform, "Bip001" );

		// bip 본 위치
		if( tr != null )
		{
			tr.SetOffset( trs != null ? trs : transform, _SelfEffects[ key ].transform.position - ( trs != null ? trs.position : transform.position ) );
		}
	}

	/// <summary>
	/// Removes or hides a slot's effect. Missing or empty slots are ignored, and afterAction runs
	/// first, while the effect still exists.
	/// </summary>
	protected void RemoveSelfEffect( string key, System.Action afterAction, float deleteTime = 0f, bool delete = true )
	{
		if( !_SelfEffects.ContainsKey( key ) )
			return;

		if( _SelfEffects[ key ] == null )
			return;

		if( afterAction != null )
		{
			afterAction();
		}
		if( delete )
		{
			// Deleted effects are released by hash code after deleteTime, and their slot is
			// cleared so the next attach builds a fresh one.
			EffectManager.Instance.DeleteEffect( _SelfEffects[ key ].GetHashCode(), deleteTime );
			_SelfEffects[ key ] = null;
		}
		else
		{
			// Without delete, the effect is only deactivated and kept. AttachBuffEffect will
			// reactivate it because its object is inactive.
			_SelfEffects[ key ]._RootObject.SetActive( false );
		}
	}

	#endregion

	#region Remove Buff
	// 버프를 강제로 빼면 이 함수를 거치지 않음. 
    public override void RemoveBuffProcess( Buff removeBuff )
	{
		// 카운트 (임시)
		if( _MyBuffCount.ContainsKey( removeBuff._BuffCode ) )
		{
			// Undoes one buff. When the count for its code reaches zero, it detaches the effect
			// and clears the matching state flag. It then runs the overlap destroy action, calls
			// UnApply, and removes the buff from _MyBuffs. Only buffs whose code has a count entry
			// reach this block.
			_MyBuffCount[ removeBuff._BuffCode ]--;
			if( _MyBuffCount[ removeBuff._BuffCode ] == 0 )
			{
				DetachBuffEffect( removeBuff._BuffCode );

				// 슬로우의 버프코드는 3개, 데브리스 3개 상태가 완전히 변경 
				switch( (BuffCodes)( removeBuff._BuffCode ) )
				{
					case BuffCodes.Slow:
						SetCurAbnormal( Constants.AbnormalType.Slow , false );
						break;
					case BuffCodes.Slow_Ice:
						SetCurAbnormal( Constants.AbnormalType.Slow_Ice , false );
						break;
					case BuffCodes.Slow_Tree:
						SetCurAbnormal( Constants.AbnormalType.Slow_Tree, false );
						break;


					case BuffCodes.Poison2:
					case BuffCodes.Poison:
					{
						// 보석관련 독 데미지 처리
						bool conditionOK = true;
						// The poison flag stays set while either of these two buff codes is still
						// active.
						if( _MyBuffCount.ContainsKey( 330130002 ) && _MyBuffCount[ 330130002 ] >= 1 )
						{
							conditionOK = false;
						}
						if( _MyBuffCount.ContainsKey( 330130020 ) && _MyBuffCount[ 330130020 ] >= 1 )
						{
							conditionOK = false;
						}
						if( conditionOK )
						{
							SetCurDotDamage( Constants.DotDamagelType.Poison, false );
						}
						break;
					}
					case BuffCodes.FireDot:
						SetCurDotDamage( Constants.DotDamagelType.FireDot, false );
						break;
					case BuffCodes.Bleeding:
						SetCurDotDamage( Constants.DotDamagelType.Bleeding, false );
						break;
				}
			}

			// The overlap destroy action runs before UnApply.
			if( removeBuff._BuffOverlap != null )
			{
				if( removeBuff._BuffOverlap._DestroyAction != null )
				{
					removeBuff._BuffOverlap._DestroyAction();
				}
			}

			removeBuff.UnApply();

			_MyBuffs.Remove( removeBuff );
		}

		// When a max-HP or max-MP buff ends, the current value is cut down to the new maximum.
		// Convert.ToInt32 rounds to the nearest even number rather than truncating.
		if( removeBuff._BuffCode == 330110001 )
		{
			switch( (ObjectStatusType)( removeBuff._StatusCode ) )
			{
				case ObjectStatusType.AddConst_MaxHP:
				case ObjectStatusType.AddPer_MaxHP:
					{
						if( _CurrentHp > _MaxHp )
						{
							SetHp( Convert.ToInt32( _MaxHp ) );
						}
					}
					break;
				case ObjectStatusType.AddConst_MaxMP:
				case ObjectStatusType.AddPer_MaxMP:
					{
						if( _CurrentMp > _MaxMp )
						{
							SetMp( Convert.ToInt32( _MaxMp ) );
						}
					}
					break;
			}
		}
	}

    /// <summary>
    /// Removes the visual effect for a buff code, but only once no buff with that code is counted
    /// any more.
    /// </summary>
    public void DetachBuffEffect(int buffCode)
	{
		// 카운트 (현재 1개 이상일 때)
		if( _MyBuffCount.ContainsKey( buffCode ) )
		{
			if( _MyBuffCount[ buffCode ] > 0 )
			{
				return;
			}
		}

		switch( (BuffCodes)buffCode )
		{
			case BuffCodes.Slow:
				RemoveSelfEffect( "slow", null );
				break;
			case BuffCodes.Slow_Ice:
				RemoveSelfEffect( "slow_ice", null );
				break;
			case BuffCodes.Slow_Tree:
				RemoveSelfEffect("slow_tree", null);
				break;


			case BuffCodes.Poison:
			case BuffCodes.Poison2:
			{
				string key = string.Empty;
				switch( (BuffCodes)buffCode )
				{
					case BuffCodes.Poison:
						key = "poison";
						break;
					case BuffCodes.Poison2:
						key = "poison2";
						break;
				}

				// Poison stops looping and is deleted after one second.
				RemoveSelfEffect( key, () =>
					{
						if( _SelfEffects[ key ]._ParticleController != null ) 
						{
							for( int i = 0, cnt = _SelfEffects[ key ]._ParticleController._ParticleSystems.Count; i < cnt; i++ )
							{                                                
								_SelfEffects[ key ]._ParticleController._ParticleSystems[ i ].loop = false;
							}
						}
					}, 1f, true );
				break;
			}
			case BuffCodes.FireDot:
			{
				string key = "firedot";
				float time = 0f;
				RemoveSelfEffect( key, () =>
					{
						if( _SelfEffects[ key ]._ParticleController != null ) 
						{
							for( int i = 0, cnt = _SelfEffects[ key ]._ParticleController._ParticleSystems.Count; i < cnt; i++ )
							{                                                
								if( time < _SelfEffects[ key ]._ParticleController._ParticleSystems[ i ].startLifetime )
								{
									time = _SelfEffects[ key ]._ParticleController._ParticleSystems[ i ].startLifetime;
								}
							}
						}
					}, time, true );
				break;
			}
			case BuffCodes.Bleeding:
			{
				string key = "bleeding";
				float time = 0f;
				RemoveSelfEffect( key, () =>
					{
						if( _SelfEffects[ key ]._ParticleController != null ) 
						{
							for( int i = 0, cnt = _SelfEffects[ key ]._ParticleController._ParticleSystems.Count; i < cnt; i++ )
							{                                                
								if( time < _SelfEffects[ key ]._ParticleController._ParticleSystems[ i ].startLifetime )
								{
									time = _SelfEffects[ key ]._ParticleController._ParticleSystems[ i ].startLifetime;
								}
							}
						}
					}, time, true );
				break;
			}

			case BuffCodes.WaterShield:
				RemoveSelfEffect( "watershield", null );
				break;

			case BuffCodes.InvokeShield:
				RemoveSelfEffect( "invokeshield", null );
				break;

			case BuffCodes.MovementSpeed_Clear:
			case BuffCodes.MovementSpeed_Clear_Npc:
			{
                string key = "movement_clear";
                // The movement-clear effect stops looping and is deactivated but kept in its slot,
                // because delete is false.
                RemoveSelfEffect(key, () =>
                {
                    if (_SelfEffects[key]._ParticleController != null)
                    {
                        for (int i = 0, cnt = _SelfEffects[key]._ParticleController._ParticleSystems.Count; i < cnt; i++)
						{
							_SelfEffects[ key ]._ParticleController._ParticleSystems[ i ].loop = false;
						}
					}

                }, 3f, false);
                break;
			}
		}
	}

	// 상태이상 Effect 

	protected bool CheckAbleTakeBuff( BuffEvent buffEvent )
	{
		// 여기서 리턴 분기
		bool exitCondition = false;

		// Decides whether an incoming buff may be added. Some branches modify existing buffs while
		// deciding: they clear slows, clear damage-over-time buffs, or refresh an existing buff
		// instead of accepting a new one.
		if( SceneManager.Instance.IsFieldScene() )
		{
			MapControllerBase mc = MapControllerBase.GetStageController();
			if( mc != null && mc._StageState == Constants.StageState.Direction )
			{
				if( Buff.IsDamageBuff( buffEvent._BuffCode ) )
				{
					return false;
				}
			}
		}


		// Super armor blocks oust, knockback and damage-motion buffs.
		if( _bSuperArmor )
		{
			if( Buff.IsOustBuff( buffEvent._BuffCode ) || Buff.IsKnockBackBuff( buffEvent._BuffCode ) ||
				Buff.IsDamageMotionBuff( buffEvent._BuffCode ) )
			{
				return false;
			}
		}


		// ChangeState 배타적인 관계
		if( !exitCondition )
		{
			// State-changing debuffs are refused while the buff with this code reports CC
			// immunity.
			if( Buff.IsChangeStateDeBuff( buffEvent._BuffCode ) || Buff.IsNonMotionDeBuff( buffEvent._BuffCode ) )
			{
				ShieldBuff shieldBuff = GetBuff( 330130022 ) as ShieldBuff;
				if( shieldBuff != null && shieldBuff.IsCCImmune() )
				{
					return false;
				}
			}
		}


		// ChangeState, 상태이상 배타적인 관계,  조건 충족 못하면 진행 안 됨 
		if( !exitCondition )
		{
			// Abnormal states are ranked by _StateAbnormalLevels. With nothing active, a new one
			// is accepted. Otherwise a lower level wins.
			Constants.AbnormalType tempAbnormal = Constants.AbnormalType.None;
			switch( (BuffCodes)buffEvent._BuffCode )
			{
				case BuffCodes.Stone:
					tempAbnormal = Constants.AbnormalType.Stone;
					break;
				case BuffCodes.Stun:
					tempAbnormal = Constants.AbnormalType.Stun;
					break;
				case BuffCodes.Frozen:
					tempAbnormal = Constants.AbnormalType.Frozen;
					break;
				case BuffCodes.Fear:
					tempAbnormal = Constants.AbnormalType.Fear;
					break;
				case BuffCodes.Sleep:
					tempAbnormal = Constants.AbnormalType.Sleep;
					break;
				case BuffCodes.Slow:
					tempAbnormal = Constants.AbnormalType.Slow;
					break;
				case BuffCodes.Slow_Ice:
					tempAbnormal = Constants.AbnormalType.Slow_Ice;
					break;
				case BuffCodes.Slow_Tree:
					tempAbnormal = Constants.AbnormalType.Slow_Tree;
					break;
				case BuffCodes.Magnet:
					tempAbnormal = Constants.AbnormalType.Magnet;
					break;
			}
			// 디버프 상태가 잡히면
			if( tempAbnormal != Constants.AbnormalType.None )
			{
				// 우선순위값이 잡혀있지 않으면 강제 탈출
				if( !_StateAbnormalLevels.ContainsKey( tempAbnormal ) )
				{
					return false;
				}

				// 현재 걸려있는 비정상 상태가 없으면 강제 탈출
				if( _CurrentAbnormal == Constants.AbnormalType.None )
				{
					return true;
				}

				// 명시적인 배타성 표현 불 필요, 수치가 높으면 무조건 걸림, 걸려있는 상태의 수치값이 강하거나 같으면 걸 필요 없음.
				if( !_StateAbnormalLevels.ContainsKey( _CurrentAbnormal ) )
				{
					return false;
				}

				// Setting exitCondition stops the damage-over-time and shield checks below from
				// running for abnormal buffs.
				exitCondition = true;

				// 현재 걸려있는 상태의 수치가 걸려는 상태의 수치보다 크거나 바닥 같을 때 (기존 기절을 유지한 채 새로운 기절(이어지는 스턴)을 걸기 위함)
				if( _StateAbnormalLevels[ tempAbnormal ] < _StateAbnormalLevels[ _CurrentAbnormal ] || (( _CurrentAbnormal == Constants.AbnormalType.Stun ) && _CurrentAbnormal == tempAbnormal ) )
				{
					// 이전에 거린 비정상상태 버프를 없앰
					for( int i = _MyBuffs.Count - 1; i >= 0; i-- )
					{
						// On acceptance, only slow buffs are cleared. Example: with Slow (6)
						// active, Stun (2) is accepted and the slows are removed. With Stun
						// active, another Stun is accepted as a chain, but Sleep (5) or Magnet (2)
						// is refused.
						if( _MyBuffs[ i ] != null )
						{
							switch( (BuffCodes)_MyBuffs[ i ]._BuffCode )
							{
								case BuffCodes.Slow_Ice:
								case BuffCodes.Slow_Tree:
								case BuffCodes.Slow:
									_MyBuffs[ i ]._IsFinished = true;
									RemoveBuffProcess( _MyBuffs[ i ] );
									break;
							}
						}
					}
					return true;
				}

				if( _StateAbnormalLevels[ tempAbnormal ] == _StateAbnormalLevels[ _CurrentAbnormal ] )
				{
					return false;
				}
				return false;
			}
		}

		// ChangeState, 상태이상 배타적인 관계,  조건 충족 못하면 진행 안 됨, 데브리스형 
		if( !exitCondition )
		{
			// Damage-over-time buffs are exclusive by type. A different type clears every existing
			// damage-over-time buff and is accepted.
			Constants.DotDamagelType tempDotDamage = Constants.DotDamagelType.None;
			switch( (BuffCodes)buffEvent._BuffCode )
			{
				case BuffCodes.Poison:
				case BuffCodes.Poison2:
					tempDotDamage = Constants.DotDamagelType.Poison;
					break;
				case BuffCodes.FireDot:
					tempDotDamage = Constants.DotDamagelType.FireDot;
					break;
				case BuffCodes.Bleeding:
					tempDotDamage = Constants.DotDamagelType.Bleeding;
					break;
			}
			// 디버프 상태가 잡히면
			if( tempDotDamage != Constants.DotDamagelType.None )
			{
				exitCondition = true;
				// 현재 걸려있는 비정상 상태가 없으면 강제 탈출
				if( _CurrentDotDamage == Constants.DotDamagelType.None )
				{
					return true;
				}
				// 같으면 같은 버프를 중첩해서 거는 꼴
				if( _CurrentDotDamage != tempDotDamage )
				{
					for( int i = _MyBuffs.Count - 1; i >= 0; i-- )
					{
						if( _MyBuffs[ i ] != null )
						{
							switch( (BuffCodes)_MyBuffs[ i ]._BuffCode )
							{
								case BuffCodes.Poison:
								case BuffCodes.Bleeding:
								case BuffCodes.FireDot:
								case BuffCodes.Poison2:
									_MyBuffs[ i ]._IsFinished = true;
									RemoveBuffProcess( _MyBuffs[ i ] );
									break;
							}
						}
					}
					return true;
				}

				else
				{
					// The same type refreshes an existing buff with the same code and refuses the
					// new one. If no buff has that code, for example Poison2 arriving while Poison
					// is active, it is accepted as a new buff.
					Buff buffTemp = GetOwnBuff( buffEvent._BuffCode );
					if( buffTemp != null)
					{
						buffTemp.ChangeBuffData( buffEvent );
						return false;
					}
				}
			}
		}

		// ChangeState, 상태이상 배타적인 관계,  현재 버프만 있는지 판단함, 쉴드형 
		if( !exitCondition )
		{
			// Shields never stack: an existing shield with the same code takes the new data and
			// the new buff is refused.
			switch( (BuffCodes)buffEvent._BuffCode )
			{
				case BuffCodes.WaterShield:
				case BuffCodes.InvokeShield:
				case BuffCodes.ManaShield:
					exitCondition = true;

					Buff buffTemp = GetOwnBuff( buffEvent._BuffCode );
					if( buffTemp != null)
					{
						buffTemp.ChangeBuffData( buffEvent );
						return false;
					}
					break;
			}
		}	


		return true;
	}

	public virtual bool CheckTakeBuff( BuffEvent buffEvt )
	{
		return true;
	}

	#endregion

	#endregion

	#region Status Manage
	public virtual void AddMp( int deltaMp, bool isShowValue = true )
	{
		float tempMp = _CurrentMp + deltaMp;
		// MP is clamped to the range 0 to _MaxMp. RefreshMpBar must be overridden, because the
		// base version only logs an error.
		tempMp = Mathf.Clamp( tempMp, 0f, _MaxMp );
		_CurrentMp = tempMp;
		RefreshMpBar();
	}

	public virtual void SetMp( int mp )
	{
		mp = (int)Mathf.Clamp( mp, 0f, _MaxMp );
		_CurrentMp = mp;

		RefreshMpBar();
	}
	public virtual void RefreshMpBar()
	{
		Debug.LogError("must override");
	}

	public virtual void AddLevel( int deltaLevel )
	{
		_Level += deltaLevel;
	}

	public virtual void SetLevel( int level, LevelType type = LevelType.Normal, bool checkLevel = false )
	{
		_Level = level;
	}

	public virtual void Levelup( LevelType type )
	{

	}

	public virtual void FuryStart()
	{
	}

	#endregion

	#region Update Life~ Cycle

	/// <summary>
	/// Walks the buff list backwards because RemoveBuffProcess removes entries during the loop.
	/// Finished buffs are removed, live ones are updated, and null slots are dropped.
	/// </summary>
	protected void ArrangeBuff()
	{
		// 버프 관련
		if( _MyBuffs != null )
		{
			// 거꾸루 돎
			for( int i = _MyBuffs.Count - 1; 0 <= i; i-- )
			{
				if( _MyBuffs[ i ] != null )
				{
					if( _MyBuffs[ i ]._IsFinished )
					{
						RemoveBuffProcess( _MyBuffs[ i ] );
					}
					else
					{
						_MyBuffs[ i ].ManualUpdate();
					}
				}
				else
				{
					_MyBuffs.RemoveAt( i );
				}
			}
		}
	}

	/// <summary>
	/// The per-frame driver. Buffs update before skills, movement and the state machine, so this
	/// frame's modifiers are already in place when those run.
	/// </summary>
	protected virtual void Update()
	{
		// The frame flag is cleared before the early return, so a SetFrameInvincible(true) call
		// lasts only until the next Update, even for an inactive actor.
		SetFrameInvincible( false );

		if( !_IsCompleteCreate || !_IsActive )
			return;

		if( _StatusRenewal != null )
		{
			_StatusRenewal.Update();
		}

		ArrangeBuff();

		// 스킬 관련
		if( _MySkills != null )
		{
			Dictionary<int, Skill>.Enumerator it = _MySkills.GetEnumerator();
			while( it.MoveNext() == true )
			{
				( it.Current.Value ).ManualUpdate();
			}
		}
		UpdateAttackDelayTime();

		if( null != _MoveController )
		{
			_MoveController.ManualUpdate();
		}

		if( _AnimationMoving != null && _AnimationMoving.enabled == true )
		{
			_AnimationMoving.ManualUpdate();
		}

		SightObservation();

		// 공격대상 리스트.
		UpdateThreatList();

		if( _StateMachine != null )
		{
			_StateMachine.Update();
		}

		if( _ColorFader != null )
		{
			_ColorFader.ManualUpdate();
		}

		// Timed invincibility counts frame time until it reaches the limit. SetInvincible(0) ends
		// on the next Update, and a negative time never ends on its own.
		if( this._isInvincible && _invincivleTime >= 0f )
		{
			if( _currentInvincibleTime < _invincivleTime )
			{
				_currentInvincibleTime += Time.deltaTime;
			}
			else
			{
				OffInvincible();
			}
		}

		if( _ObjectMentController != null )
		{
			_ObjectMentController.HandleUpdate();
		}

		_ObjectAudioController.HandleUpdate ();

		_PartsController.HandleUpdate();  // mesh,  gathering, headsNameBar 
		_DirectionController.HandleUpdate();

		_Update();


	}

	protected void UpdateAttackDelayTime()
	{
		if( _AttackDelayTime > 0f )
		{
			_AttackDelayTime -= Time.deltaTime;
		}
	}

	/// <summary>
	/// The state machine's late update runs even for inactive actors; damage numbers and position
	/// checks only run while active.
	/// </summary>
	protected virtual void LateUpdate()
	{
        if (_IsCompleteCreate == false)
        {
            return;
        }

        if (this._StateMachine != null)
        {
            this._StateMachine.LateUpdate();
        }

        if (_IsActive == false)
        {
            return;
        }

		if( _combatValueShowOrderController != null )
		{
			_combatValueShowOrderController.ManualUpdate();
		}


		if( _PositionChecker != null )
		{
			_PositionChecker.ManualUpdate( transform.position );
		}
	}

	protected virtual void _Update()
	{
	}

	protected virtual void _LateUpdate()
	{
	}

	protected virtual void OnCollisionEnter( Collision col )
	{
	}

	protected virtual void OnCollisionExit( Collision col )
	{
	}
	#endregion

	#region Attack
	public virtual List<BuffEvent> GetAttackDamage( int count )
	{
		return null;
	}
	#endregion

	public virtual void SpasticityAnimation()
	{
	}

	public virtual Constants.ObjectState[] GetStateKeys()
	{
		if( _StateMachine != null )
		{
			return _StateMachine.GetStateKeys().ToArray();
		}
		else
		{
			// Without a state machine, this returns a single default state key.
			return new Constants.ObjectState[1];
		}
	}

	#region Player Control
	public virtual void ChangePlayerControlType()
	{
	}
	#endregion

	public virtual string GetSkillAnimationName( int skillNum )
	{
		return string.Empty;
	}

	public bool IsExistBuff( int buffCode )
	{
		bool isExist = false;

		for( int i = _MyBuffs.Count - 1; i >= 0; i-- )
		{
			if( _MyBuffs[ i ] != null && _MyBuffs[ i ]._BuffCode == buffCode )
			{
				isExist = true;
			}
		}

		return isExist;
	}

	/// <summary>
	/// Scans from the end, so it returns the most recently added matching buff.
	/// </summary>
	public Buff GetBuff( int buffCode )
	{
		for( int i = _MyBuffs.Count - 1; i >= 0; i-- )
		{
			if( _MyBuffs[ i ] != null && _MyBuffs[ i ]._BuffCode == buffCode )
			{
				return _MyBuffs[ i ];
			}
		}

		return null;
	}


	public List<Buff> GetBuffs( int buffCode )
	{
		List<Buff> buffs = new List<Buff>();
		for( int i = _MyBuffs.Count - 1; i >= 0; i-- )
		{
			if( _MyBuffs[ i ] != null && _MyBuffs[ i ]._BuffCode == buffCode )
			{
				buffs.Add(_MyBuffs[ i ]);
			}
		}
		return buffs;
	}


	/// <summary>
	/// Also removes null entries while scanning. The optional owner and value filters are applied
	/// by HasBuff.
	/// </summary>
	public List<Buff> GetOwnBuffs( int buffCode, int? ownerSeq = null, float? value = null )
	{
		List<Buff> buffs = new List<Buff>();
		for( int i = _MyBuffs.Count - 1; i >= 0; i-- )
		{
			if( _MyBuffs[ i ] == null )
			{
				_MyBuffs.Remove( _MyBuffs[ i ] );
			}
			else
			{
				if( HasBuff( _MyBuffs[ i ], buffCode, ownerSeq, value ) == true )
				{
					buffs.Add(_MyBuffs[ i ]);
				}
			}
		}
		return buffs;
	}


	/// <summary>
	/// Scans from the end but keeps overwriting the match, so it returns the earliest-added
	/// matching buff.
	/// </summary>
	public Buff GetOwnBuff( int buffCode, int? ownerSeq = null, float? value = null )
	{
		Buff buff = null;
		for( int i = _MyBuffs.Count - 1; i >= 0; i-- )
		{
			if( _MyBuffs[ i ] == null )
			{
				_MyBuffs.Remove( _MyBuffs[ i ] );
			}
			else
			{
				if( HasBuff( _MyBuffs[ i ], buffCode, ownerSeq, value ) == true )
				{
					buff = _MyBuffs[ i ];
				}
			}
		}

		return buff;
	}

	/// <summary>
	/// Each optional filter is applied only when supplied. The owner is matched by its unique code,
	/// and the value by exact float equality.
	/// </summary>
	protected bool HasBuff( Buff targetBuff, int buffCode, int? ownerSeq = null, float? value = null )
	{
		bool isHas = true;

		if( targetBuff == null )
		{
			isHas = false;
		}

		if( isHas && targetBuff._BuffCode != buffCode )
		{
			isHas = false;
		}

		if( isHas && ownerSeq != null )
		{
			if( targetBuff._RealSender == null || targetBuff._RealSender._UniqueCode != ownerSeq || ownerSeq == null )
			{
				isHas = false;
			}
		}
		if( isHas && value != null )
		{
			if( targetBuff._BuffValue != value || value == null )
			{
				isHas = false;
			}
		}

		return isHas;
	}

	/// <summary>
	/// Unity gives agents with lower avoidance numbers more importance. Small actors therefore
	/// yield to larger ones, super-large bosses get top priority (0), and undefined sizes get 90.
	/// </summary>
	public virtual int GetNavMeshAgentAvoidancePriority()
	{
		switch( this._SizeType )
		{
			case Constants.ActorSizeType.Small:
				return 60;
			case Constants.ActorSizeType.Medium:
				return 50;
			case Constants.ActorSizeType.Large:
				return 40;
			case Constants.ActorSizeType.SuperLarge:

				if( IsBossMonster() )
				{
					return 0;
				}

				return 30;
		}

		return 90;
	}

	#region 시전자 타입 체크
	public override bool IsPlayer()
	{
		return GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.Player );
	}

	/// <summary>
	/// The exist type is a flag set: a hero is a Player actor without the AI or Puppet flags.
	/// </summary>
	public override bool IsHero() 
	{
		return GameUtil.IsMarked( (int)this._ObjectType, (int)Constants.ObjectType.Actor ) && 
			   GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.Player ) && 
			   GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.AI ) == false &&
			   GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.Puppet ) == false;
	}

	public override bool IsAIHero() 
	{
		return GameUtil.IsMarked( (int)this._ObjectType, (int)Constants.ObjectType.Actor ) && 
			GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.Player ) && 
			GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.AI ) &&
			GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.Puppet ) == false;
	}
	/// <summary>
	/// A puppet is any Player actor with the Puppet flag, whether or not it also has the AI flag.
	/// </summary>
	public override bool IsPuppet() 
	{
		return GameUtil.IsMarked( (int)this._ObjectType, (int)Constants.ObjectType.Actor ) && 
			GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.Player ) && 
			GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.Puppet );
	}
	public override bool IsAIPuppet() 
	{
		return GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.AI ) && IsPuppet();
	}

	public override bool IsPet()
	{
		return GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.Pet );
	}

	public override bool IsMonster() 
	{ 
		return GameUtil.IsMarked( (int)this._ExistType, (int)Constants.ActorExistType.Monster );
	}

	/// <summary>
	/// A statue is a Player-flagged object whose object type is Building.
	/// </summary>
	public override bool IsStatue()
    {
        return GameUtil.IsMarked((int)this._ExistType, (int)Constants.ActorExistType.Player) 
			&& GameUtil.IsMarked((int)this._ObjectType, (int)Constants.ObjectType.Building);
    }

    public override bool IsNpc()
	{
		return GameUtil.IsMarked((int)this._ExistType, (int)Constants.ActorExistType.Npc);
	}

	public override bool IsBossMonster()
	{
		return IsMonster() && GameUtil.IsMarked((int)this._ExistType, (int)Constants.ActorExistType.Boss);
    }
	#endregion

	/// <summary>
	/// Stamps the attacker's normal attack range, critical chance and critical ratio onto outgoing
	/// damage events; the damage formulas read these values on the receiving side.
	/// </summary>
	public override void SetSendBuffEvent( BuffEvent evt )
	{
		DamageEvent damageEvent = evt as DamageEvent;
		if( damageEvent != null )
		{
			damageEvent._NormalAtkMin = _MinNormalAtk;
			damageEvent._NormalAtkMax = _MaxNormalAtk;

			damageEvent._CriProbability = _CriProbability;
			damageEvent._CriAtkAddRatio = GetStatusValue( ObjectStatusType.Total_CriticalAtk );
		}

		// 에어리어 증가
		if( 1f < _Scale )
		{
			// Actors scaled above 1 widen their buff area by half the extra scale: at scale 2, the
			// area grows by 1.5 times. Circles scale only their scope, rectangles both reach and
			// scope.
			switch( evt._BuffAreaType )
			{
				case BuffAreaType.Circle:
					evt._BuffScope *= 1f + ( _Scale - 1f ) * 0.5f;
					break;
				case BuffAreaType.Rectangle:
					evt._BuffReach *= 1f + ( _Scale - 1f ) * 0.5f;
					evt._BuffScope *= 1f + ( _Scale - 1f ) * 0.5f;
					break;
			}
		}
	}

	#region State Manage
	public virtual void ChangeTarget( ObjectBase newTarget )
	{
		if( newTarget != null )
		{
			// A hostile new target gets a zero-threat entry, which also starts combat, even when
			// the target does not change.
			Constants.ForceGroupType n = _HostileForceGroup & newTarget._ForceGroup;
			if( n != Constants.ForceGroupType.None )
			{
				SetThreat( newTarget, 0 );
			}
		}

		// TargetObject 와 현재 타겟, 현재 타겟 유효성여부 확인
		if( this._TargetObject != null && newTarget != null && 
			_TargetObject._UniqueCode == newTarget._UniqueCode )
		{
			// Retargeting the same object by unique code changes nothing, and the previous target
			// is kept.
			return;
		}

		// 이전 타겟 백업
		if( this._TargetObject != null )
		{
			// The replaced target becomes the previous one, and a null argument clears the current
			// target.
			_PreviousTargetObject = _TargetObject;
		}

		_TargetObject = newTarget;
	}

	// Threat 관련 함수
	public virtual int SetThreat( ObjectBase creatureObj, int threatPoint = 0, bool add = true )
	{
		// 프로젝타일이면 시전자 꼽기 
		Constants.ObjectType objType = creatureObj._ObjectType & Constants.ObjectType.Projectile;
		// Threat from a projectile is credited to its shooter, which must be an actor. Returns -1
		// for any rejected source and the credited object's unique code otherwise.
		if( objType != Constants.ObjectType.Undefined )
		{
			Projectile proj = creatureObj as Projectile;
			if( proj == null )
				return -1;

			creatureObj = proj._ShootingOwner;

			if( creatureObj != null )
			{
				objType = creatureObj._ObjectType & Constants.ObjectType.Actor;
				// 	액터면 어그로 설정
				if( objType == Constants.ObjectType.Undefined )
					return -1;
			}
		}

		if( creatureObj == null )
		{
			return -1;
		}

		// 이미 죽었으면 무시
		if( creatureObj is Actor )
		{
			// Dead actors gain no threat.
			if( ( creatureObj as Actor )._IsDie )
			{
				return -1;
			}
		}

		_ThreatLevelList.SetThreat( creatureObj, threatPoint, add );

		// 전투중이 아니면
		if( !_IsCombat )
		{
			// The first threat entry while out of combat starts combat.
			StartCombat();
		}

		return creatureObj._UniqueCode;
	}

	protected virtual void UpdateThreatList()
	{
		_ThreatLevelList.Update();
	}

	#endregion

	#region Invincible
	/// <summary>
	/// Restarts the timed invincibility; Update counts it up and calls OffInvincible when it
	/// expires.
	/// </summary>
	public void SetInvincible( float time )
	{
		this._isInvincible = true;
		this._invincivleTime = time;
		this._currentInvincibleTime = 0f;
	}

	public void OffInvincible()
	{
		this._isInvincible = false;
		this._currentInvincibleTime = 0f;
		this._invincivleTime = 0f;
	}

	public void SetFrameInvincible( bool enable )
	{
		_isFrameInvincible = enable;
	}

	public void SetSkillInvincible( bool onoff )
	{
		this._isSkillInvincible = onoff;
	}

	#endregion

	#region Animation

    /// <summary>
    /// 시작할 때 나올 animation 이름을 가져옴. 중간에 없어질 수도 있으므로. 실시간으로 파악할 것.
    /// </summary>
    /// <returns></returns>
	public virtual string GetIdleAnimationName()
	{
		return Constants.ActorCommonAniName.idle_001.ToString();
	}
	#endregion

	#region Die
	/// <summary>
	/// Arrange only marks slow and damage-over-time buffs as finished. ArrangeBuff removes them on
	/// the next Update.
	/// </summary>
	public virtual void DieProcess() 
	{
		Arrange();
	}

	public virtual string GetYokeEffectRootName()
	{
		return "Bip001";
	}
	#endregion

	public override void SetVisible( bool isVisible )
	{
		_PartsController.SetVisible( isVisible );

		// anim 볼륨이 0이 된경우 재생
		if( isVisible == true && _AnimationController != null )
		{
			_AnimationController.Play();
		}
	}
    /// <summary>
    /// InActivate PartsController,HeadsNameBarComponent etc...
    /// </summary>
    /// <param name="isActive"></param>
	public override void SetActivity( bool isActive )
	{
        // Positions are refreshed on every call, including calls that do not change the state.
        CharacterManager.Instance.RefreshPosition();

        if (_IsActive == isActive)
            return;

        // Visibility changes before _IsActive. Activating rebuilds the mesh, and deactivating
        // destroys it.
        SetVisible(isActive);
        _IsActive = isActive;


        if (isActive)
        {
            if (_PartsController != null)
            {
				_PartsController.SetMeshObject();
			}
        }
        else
        {
			_PartsController.DestroyMeshObject();
		}

		if( _NavAgentController != null )
		{
			// The nav agent is disabled along with the actor so it stops moving while hidden.
			_NavAgentController.enabled = isActive;
		}
	}

	public virtual void LockCombat( bool isLockCombat )
	{
		_isLockCombat = isLockCombat;
	}

	// 주무 까지.
	public virtual void SightObservation()
	{
	}

	protected virtual float GetDefValue( DamageEvent damageEvent )
	{
		// Normal defense is scaled by the share of defense not ignored, clamped to the range 0 to
		// 1: 0.3 ignore keeps 70%, and 1.5 keeps none.
		return _NormalDef * Mathf.Clamp( 1f - damageEvent._IgnoreDefenseValue, 0f, 1f );
	}

	protected virtual float DamageProcess( DamageEvent damageEvt, float damage )
	{
		return damage;
	}

	/// <summary>
	/// Builds the interaction controller only once, with a small capsule at the actor's origin. It
	/// registers the quest-talk, touch and enter-building handlers plus the on and off effects.
	/// </summary>
	protected override void InitInterectionController()
	{
		if( _ObjectInterectionController == null )
		{
			_ObjectInterectionController = ObjectInterectionController.Create( this, new Vector3( 0, 0, 0 ), Vector3.one * 0.06f, ColliderType.Capsule );

			InterectionInfo talkingQuestInterection = new InterectionInfo( Constants.InterectionType.TalkToQuest, TalkingQuest, false );
			_ObjectInterectionController.AddInterection( talkingQuestInterection );

			InterectionInfo touchInterection = new InterectionInfo( Constants.InterectionType.Touch, Touch, false );
			_ObjectInterectionController.AddInterection( touchInterection );

			InterectionInfo enterInterection = new InterectionInfo( Constants.InterectionType.EnterBuilding, EnterBuilding, false );
			_ObjectInterectionController.AddInterection( enterInterection );

			_ObjectInterectionController.SetInterection_OnOff_Effect( PlayInterectionOnEffect, PlayInterectionOffEffect );
		}
	}

	/// <summary>
	/// Resets the animation components and destroys the shadow object through the resource manager.
	/// </summary>
	protected override void RemovePartsControllerComponent()
	{
		if( _AnimationController != null )
		{
			_AnimationController.Reset();
		}
		if( _AnimationMoving != null )
		{
			_AnimationMoving.Reset();
		}

		if( _Shadow != null )
		{
			ResourceManager.Instance.DestroyObject( _Shadow.gameObject );
			_Shadow = null;
		}
	}

	#region Set options
	public virtual void SetSuperArmor( bool bSet )
	{
		_bSuperArmor = bSet;
	}

	public void SetMoveType( MoveType moveType )
	{
		_MoveType = moveType;
	}

	/// <summary>
	/// Sets or clears one type within the combined abnormal value, so the flags stay in step with
	/// buffs as they come and go.
	/// </summary>
	public void SetCurAbnormal( Constants.AbnormalType type, bool set = true )
	{
		_CurrentAbnormal = (Constants.AbnormalType)GameUtil.SetMarked ( (int)_CurrentAbnormal, (int)type, set );
	}
	public void SetCurDotDamage( Constants.DotDamagelType type, bool set = true )
	{
		_CurrentDotDamage = (Constants.DotDamagelType)GameUtil.SetMarked ( (int)_CurrentDotDamage, (int)type, set );
	}
	public void SetCurAbnormalTime( float time )
	{
		_CurAbnormalTime = time;
	}
	public void SetCurDotDamageTime( float time )
	{
		_CurDotDamageTime = time;
	}


	/// <summary>
	/// Warms up code paths for a monster type marked for caching. It runs a dummy damage event, a
	/// dummy buff message and a validity query while _CurCachingType names this type. Damage, buff
	/// and display code checks that field and skips its visible side effects.
	/// </summary>
	public void CachingFunction()
	{
        if (SceneManager.Instance.IsFieldScene() || SceneManager.Instance.IsModeScene() ||
			SceneManager.Instance.IsPVPScene() || SceneManager.Instance.IsBossRaid())
		{
			// 몬스터가 스폰 될 때
			if( IsMonster() )
			{
				if( AsyncCreateManager.Instance.IsCachingType( this.GetType() ) )
				{
					AsyncCreateManager.Instance._CurCachingType = this.GetType();

					DamageEvent damageEvent = new DamageEvent();
					damageEvent._Owner = this;
					TakeDamage( (BuffEvent)damageEvent, true );

					BuffEvent buffEvent = null;
					buffEvent = new BuffEvent();
					// The dummy buff uses code -1.
					buffEvent._BuffCode = -1;
					buffEvent._Owner = this;

					if( IsHero() )
					{
						buffEvent._TargetType = BuffTargrtType.MySelf_Enemy;

						List<BuffEvent> tempEventList = new List<BuffEvent>();
						tempEventList.Add( buffEvent );

						ObjectManager.Instance.AutoDistributionBuffs(tempEventList);
					}
					else
					{
						OnMessage( this, buffEvent );
					}

					IsValidPoint( transform.forward, transform.position, 0.001f, 0.001f, 
						Constants.ForceGroupType.All,
						360f, 
						0.049999997f, 
						Constants.ObjectType.All);

					// The caching marker is cleared so that later real hits behave normally.
					AsyncCreateManager.Instance._CurCachingType = null;
				}

				if( IsMonster() )
				{
					// Every monster spawned in these scenes starts its recorded attack damage at
					// zero.
					FieldPlayManager.Instance._StagePlayingInfo.UpdateAttackDamage( this._UniqueCode, 0 );
				}
			}
		}
	}

	protected System.Action _partsControllerCompletedAction = null;
	/// <summary>
	/// Runs the action now if the mesh is already built. Otherwise only the latest action is stored
	/// until the mesh is complete.
	/// </summary>
	public void SetPartsControllerCompletedAction( System.Action action )
	{
		if( _PartsController._IsCompleteCreateMesh == true )
		{
			action();
		}
		else
		{
			_partsControllerCompletedAction = action;
		}
	}

	/// <summary>
	/// Runs the base completion first, then cache warm-up, then the stored action.
	/// </summary>
	protected override void CompletePartsControllerProcess() 
	{
		base.CompletePartsControllerProcess();

		CachingFunction();

		if( _partsControllerCompletedAction != null )
		{
			System.Action processAction = _partsControllerCompletedAction;
			// The stored action is cleared before it runs, so it can register another action
			// without that one being lost.
			_partsControllerCompletedAction = null;

			processAction();
		}
	}

	public override void ChangeState( Constants.ObjectState stateKey, bool isProxyState = true, params object[] args )
	{
		// For death states, the absolute state and any queued next state are cleared so that
		// nothing replaces the death transition.
		if( stateKey == Constants.ObjectState.ActorDie || stateKey == Constants.ObjectState.AutoPlayerDie )
		{
			_AbsoluteStatKey = Constants.ObjectState.None;
			_StateMachine.SetNextState( Constants.ObjectState.None );
		}

		base.ChangeState( stateKey, isProxyState, args );
	}

	#endregion

	#region Etc
	public virtual void Arrange()
	{
		for( int i = 0, cnt = _MyBuffs.Count; i < cnt; ++i )
		{
			switch( (BuffCodes)_MyBuffs[ i ]._BuffCode )
			{

				case BuffCodes.Poison:
				case BuffCodes.Slow:
				case BuffCodes.Bleeding:
				case BuffCodes.Slow_Ice:
				case BuffCodes.Slow_Tree:
				case BuffCodes.Poison2:
				case BuffCodes.FireDot:
					_MyBuffs[ i ]._IsFinished = true;
					break;
			}
		}
	}
	/// <summary>
	/// Destroys all animation controllers and root-motion components in children, including
	/// inactive ones, and drops the cached references. Unity's Destroy takes effect at the end of
	/// the frame.
	/// </summary>
	public void DelComponents() 
	{
		AnimationControllerBase[] animCtns = GetComponentsInChildren<AnimationControllerBase>(true);
		foreach( AnimationControllerBase ctn in animCtns )
			Destroy( ctn );

		AnimationMoving[] animMoves = GetComponentsInChildren<AnimationMoving>(true);
		foreach( var move in animMoves )
			Destroy( move );

		_AnimationController = null;
		_AnimationMoving = null;
	}

	public Vector3 GetBottomPosition()
	{
		Vector3 dummyBottomPosition = transform.position;
		UnityEngine.Transform root = GameUtil.FindTransformByName( transform, "root_dummy" );
		UnityEngine.Transform bonePosition = GameUtil.FindTransformByName( transform, "Bip001" );
		if( root != null && bonePosition != null )
		{
			// The foot point is the root dummy's position, shifted by the "Bip001" bone's local x
			// and z offsets. Without both transforms, it falls back to the actor's position.
			dummyBottomPosition = root.position + new Vector3( bonePosition.localPosition.x, 0f, bonePosition.localPosition.z );
		}
		return dummyBottomPosition;
	}

	public bool IsExistOverlapBuff( BuffOverlapKey key )
	{
		for( int i = 0; i < _MyBuffs.Count; i++ )
		{
			if( _MyBuffs[ i ]._BuffOverlap != null )
			{
				if( _MyBuffs[ i ]._BuffOverlap._Key == key )
				{
					return true;
				}
			}
		}
		return false;
	}

	public Buff GetOverlapBuff( BuffOverlapKey key )
	{
		for( int i = 0; i < _MyBuffs.Count; i++ )
		{
			if( _MyBuffs[ i ]._BuffOverlap != null )
			{
				if( _MyBuffs[ i ]._BuffOverlap._Key == key )
				{
					return _MyBuffs[ i ];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Sums the value of every buff with this overlap key; the other overlap helpers stop at the
	/// first match.
	/// </summary>
	public float GetBuffValue( BuffOverlapKey key )
	{
		float result = 0f;

		for( int i = 0; i < _MyBuffs.Count; i++ )
		{
			if( _MyBuffs[ i ]._BuffOverlap != null )
			{
				if( _MyBuffs[ i ]._BuffOverlap._Key == key )
				{
					result += _MyBuffs[ i ]._BuffValue;
				}
			}
		}

		return result;
	}

	public int GetBuffOverlapCount( BuffOverlapKey key )
	{
		for( int i = 0; i < _MyBuffs.Count; i++ )
		{
			if( _MyBuffs[ i ]._BuffOverlap != null )
			{
				if( _MyBuffs[ i ]._BuffOverlap._Key == key )
				{
					return _MyBuffs[ i ]._BuffOverlap._Count;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Compares the first matching buff's maximum with its current value, and reports false when no
	/// buff has this key.
	/// </summary>
	public bool IsBuffOverlapMaxCount( BuffOverlapKey key )
	{
		for( int i = 0; i < _MyBuffs.Count; i++ )
		{
			if( _MyBuffs[ i ]._BuffOverlap != null )
			{
				if( _MyBuffs[ i ]._BuffOverlap._Key == key )
				{
					return _MyBuffs[ i ]._BuffOverlap._MaxValue <= _MyBuffs[ i ]._BuffValue;
				}
			}
		}
		return false;
	}
	#endregion
}
