/*
 * A projectile object that is set up from a ProjectileInfo and then advanced through ManualUpdate
 * and ManualLateUpdate. Initialize copies the shot's settings and finds or adds a
 * ParticleController. It then installs a given state machine or builds the default one (ready,
 * move and finish, plus a global state) and enters CommonStart. ManualUpdate adds to the life
 * time, ticks the state machine and then the move controller. The move state uses the life, hit
 * and attack-history fields here to decide hits and when the shot ends, and the finish states set
 * _IsFinished. The animation event methods forward to the state machine through OnMessage.
 */
using System.Collections.Generic;
using Constants;
using Proj;
using UnityEngine;

public class Projectile : ObjectBase
{
	public LifeType _LifeType { get; protected set; }
	public MoveType _MoveType { get; protected set; }
	public LifeCountType _LifeCountType { get; protected set; }
	public HitType _HitType { get; protected set; }

	public Type _Type { get; protected set; }
	public float _TotalLifeTime { get; protected set; }
	public float _TotalMoveLength { get; protected set; }

	public bool _IsFinished { get; protected set; }

	/// <summary>
	/// Hits left before the shot ends when _LifeCountType is Count; the move state decrements it
	/// each time a check reports a hit or spent life.
	/// </summary>
	public int _LifeCount = 0;
	/// <summary>
	/// Remaining life, in seconds or in flat distance depending on _LifeType; the move state
	/// subtracts from it and ends the shot once it drops below zero.
	/// </summary>
	public float _LifeValue = 0.0f;

	public ObjectBase _ShootingOwner { get; protected set; }
	public ObjectBase _Target { get; protected set; }

	public Vector3 _MoveDirection { get; protected set; }
	public float _Velocity { get; protected set; }

	public float _AttackTickTime { get; protected set; }
	public int _AttackEffectPathKey { get; protected set; }
	public int _ExplosionEffectPathKey { get; protected set; }

	/// <summary>
	/// Countdown to the next hit check; it is reset to _AttackTickTime after each check, so checks
	/// are spaced by the tick.
	/// </summary>
	public float _CurAttackTickTime = 0.0f;

	/// <summary>
	/// _UniqueCode of each target already processed; with HitType.Once, a target listed here is
	/// skipped.
	/// </summary>
	public List<int> _AttackActorSeqs;

	//. 한발의 투사체가 여러개 속성을 갖도록 한다.
	public List<BuffEvent> _Buffs { get; protected set; }

	protected bool _isInit;


	public float _SpawnHeight { get; protected set; }
	public string _EffectPath { get; protected set; }

	public bool _IsLifeCount { get; protected set; }

	/// <summary>
	/// Buff codes this projectile reacts to; the global state applies an incoming buff event only
	/// when its code is listed here.
	/// </summary>
	protected List<int> _detectBuffCodes;

	/// <summary>
	/// Position before the last straight move step, used to measure the distance covered in that
	/// frame.
	/// </summary>
	public Vector3 _PrevPosition;

	//. Particle System 을 전용으로 사용하는 객체들을 이용하기 위해서 추가
	public ParticleController _particleController { get; protected set; }

	//. Projectile 을 관리한다.
	public ProjectileController _Controller { get; protected set; }

	//. Projectile 의 모델링을 관리한다.
	public GameObject _ModelObject { get; protected set; }


	
	#region StateMachine
	public override float _MoveSpeed 
	{ 
		get { return _Velocity; } 
	}

	/// <summary>
	/// Marks the object as a projectile and turns detection off before the base Awake runs;
	/// detection is turned on again only when a detect buff is registered.
	/// </summary>
	protected override void Awake()
	{
		_ObjectType |= Constants.ObjectType.Projectile;
		_IsLifeCount = true;

		_IsDetect = false;

		base.Awake();

		if (gameObject.animation != null && gameObject.animation.clip != null)
		{
			gameObject.animation[gameObject.animation.clip.name].speed = 1f;
		}
	}
	
	//. Controller Registration
	public void AttachController( ProjectileController ctl)
	{
		_Controller = ctl;
	}
	
	public void SetAnimationSpeed(float speed)
	{
		if (gameObject.animation != null && gameObject.animation.clip != null)
		{
			gameObject.animation[gameObject.animation.clip.name].speed =speed;
		}
		
	}


	//. Projectile 을 초기화 한다.
	//. 기본적으로 생성이 되었기에 _IsSpawned 는 항상 true
	public virtual void Initialize(GameObject modelObject, ProjectileInfo info, StateMachine<ObjectState, object> settingStateMachine)
	{
		// With a null info, only the lists, particle controller, state machine, path and spawn
		// height are set; the copied fields keep their earlier values and _isInit is not set.
		_IsSpawned = true;

		// A new attack history is made on each call, so targets hit before a repeated Initialize
		// are not skipped.
		_AttackActorSeqs = new List<int>();
		_Buffs = new List<BuffEvent>();

		if (info != null)
		{
			_ShootingOwner = info._Owner;
			_Target = info._Target;

			if (_ShootingOwner != null)
			{
				_Level = _ShootingOwner._Level;
				_ForceGroup = _ShootingOwner._ForceGroup;
				_HostileForceGroup = _ShootingOwner._HostileForceGroup;
			}

			_MoveDirection = info._MoveDirection;

			_LifeType = info._LifeType;
			_LifeValue = info._LifeValue;

			_MoveType = info._MoveType;

			_LifeCount = info._LifeCount;
			// A life count of zero or less means hits never end the shot; only the life value can
			// end it.
			if (_LifeCount <= 0)
			{
				_LifeCountType = LifeCountType.NonCount;
			}
			else
				_LifeCountType = LifeCountType.Count;
			_HitType = info._HitType;

			_Velocity = info._Velocity;

			_AttackTickTime = info._AttackTickTime;
			// A zero tick is replaced with 0.05 seconds, so hit checks do not run on every frame;
			// negative values are kept as given.
			if (_AttackTickTime == 0f)
				_AttackTickTime = 0.05f;
			_AttackEffectPathKey = info._AttackEffectPathKey;
			_ExplosionEffectPathKey = info._ExplosionEffectPathKey;

			// The info's buff list itself is taken, not copied, and each buff's owner is set to
			// this projectile; the list made above is dropped.
			_Buffs = info._Buffs;
			for (int i = 0; i < _Buffs.Count; i++)
				_Buffs[i]._Owner = this;


			//. 모델 관련 정보
			_ModelObject = modelObject;

			_IsFinished = false;
			_TotalLifeTime = 0f;
			_TotalMoveLength = 0f;

			_isInit = true;
		}
		
		//. 파티클 트리거를 초기화한다.
		InitParticleSystem();


		// A state machine passed in replaces the current one, and InitStateMachine then builds the
		// defaults only when none is set.
		if (settingStateMachine != null)
			_StateMachine = settingStateMachine;
		
		// InitStateMachine always ends by entering CommonStart.
		InitStateMachine();

		_EffectPath = SetPath();

		// The spawn height is the shooter's y when there is a shooter; the move state falls back
		// to it as the search height when the shooter is gone.
		if (_ShootingOwner != null)
		{
			_SpawnHeight = _ShootingOwner.transform.position.y;
		}
		else
			_SpawnHeight = this.transform.position.y;

	}

	public override void InitStateMachine()
	{
		if (_StateMachine == null)
		{
			_StateMachine = new StateMachine<ObjectState, object>();

			_StateMachine.SetGlobalState(new ProjectileGlobalState(this));

			_StateMachine.AddState(ObjectState.CommonStart, new ProjectileReadyState(this));
			_StateMachine.AddState(ObjectState.CommonMove, new ProjectileMoveState(this) );
			_StateMachine.AddState(ObjectState.CommonEnd, new ProjectileFinishState(this));
		}

		ChangeState(ObjectState.CommonStart);
	}

	public override void ChangeState(ObjectState stateKey, bool isProxyState = true, params object[] args)
	{
		base.ChangeState(stateKey, isProxyState, args);
	}

	public virtual string SetPath()
	{
		return string.Empty;
	}

	public void ManualUpdate()
	{
		// Order per frame: life time first, then the states, then the move controller.
		_TotalLifeTime += Time.deltaTime;

		if (_StateMachine != null)
			_StateMachine.Update();

		if (_MoveController != null)
		{
			_MoveController.ManualUpdate();
		}
	}

	public virtual void ManualLateUpdate()
	{
		if (_StateMachine != null)
			_StateMachine.LateUpdate();
	}

	public bool IsExistAttackedActor(int seq)
	{
		if (_AttackActorSeqs.Contains(seq) == true)
			return true;

		return false;
	}

	//. 이동 거리 잰다.
	public void AddTotalMoveLength(float length)
	{
		_TotalMoveLength += length;
	}

	public void SetFinished(bool finish = true)
	{
		_IsFinished = finish;
	}

	protected void InitParticleSystem()
	{
		//. 투사체에 붙어 있는 모든 파티클을 컨틀로러에 연결관다.
		//. 일단 투사체 내부에 파티클이 있는지 부터 체크한다.
		_particleController = this.gameObject.GetComponentInChildren<ParticleController>();
		
		if (_particleController == null)
			_particleController = this.gameObject.AddComponent<ParticleController>();

	}

	protected void SetChildPositionZero(Transform trans)
	{
		// Recursively zeroes the local position of every descendant, depth first; the transform
		// passed in keeps its own position.
		int childCount = trans.childCount;

		for (int i = 0; i < childCount; i++)
		{
			if (trans.GetChild(i) != null)
			{
				trans.GetChild(i).transform.localPosition = new Vector3(0f, 0f, 0f);
				SetChildPositionZero(trans.GetChild(i));
			}
		}
	}

	public bool SetTarget(ObjectBase targetObj)
	{
		// The target is stored and sent through the network proxy even when it is null; the result
		// only tells whether it was non-null.
		bool result = true;
		if (targetObj == null)
			result = false;

		_Target = targetObj;

		NetProxy.ProjectileProxy.Target(this);

		return result;
	}
	
	public void SetDetectBuff( int buffCode)
	{
		// Registering any buff code turns detection on; duplicate codes are ignored.
		if (_detectBuffCodes == null)
			_detectBuffCodes = new List<int> ();
		
		if (_detectBuffCodes.Contains(buffCode) == false)
			_detectBuffCodes.Add(buffCode);
		
		_IsDetect = true;
	}
	
	public void SetDetectBuffs(List<int> buffCodes)
	{
		if (_detectBuffCodes == null)
			_detectBuffCodes = new List<int> ();
			
		for (int i = 0; i < buffCodes.Count; i++)
		{
			if (_detectBuffCodes.Contains(buffCodes[i]) == false)
				_detectBuffCodes.Add(buffCodes[i]);
		}
		
		_IsDetect = true;
	}
	
	public bool IsDetectBuff(int buffCode)
	{
		if (_detectBuffCodes == null || _detectBuffCodes.Contains(buffCode) == false)
			return false;
		
		return true;
	}
	
	public override Buff TakeBuff(BuffEvent buffEvent)
	{
		// The buff is applied at once when BuffMaker makes one; a null result is returned as is.
		Buff buff = BuffMaker.MakeBuff(buffEvent, this);

		if (buff != null)
			buff.Apply();

		return buff;
	}

	
	public void SetMoveDirection(Vector3 dir)
	{
		// The direction is stored normalized, so (3, 0, 4) becomes (0.6, 0, 0.8).
		_MoveDirection = dir.normalized;
	}

	public void SetMoveSpeed(float speed)
	{
		_Velocity = speed;		
	}
	
	public bool OnMessage(Projectile sender, BaseEvent evt)
	{
		// Returns false when no state machine is set yet.
		if (_StateMachine == null)
			return false;
		
		return _StateMachine.OnMessage(sender, evt);
	}	

	public virtual void StartAttackEvent(int keyIndex)
	{
		OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.Attack, keyIndex));
	}

	public virtual void MovingStartEvent(int keyIndex)
	{
		OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.MovingStart, keyIndex));
	}

	public virtual void MovingEndEvent(int keyIndex)
	{
		OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.MovingEnd, keyIndex));
	}
	
	public virtual void StartAniEvent()
	{
		OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.StartAni, 0));
	}

	public virtual void EndAniEvent()
	{
		OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.EndAni, 0));
	}

	public virtual void SpwanEffectEvent(string effectName)
	{

		// The effect name is lowercased before it is sent as the event's value.
		OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.SpawnEffect, effectName.ToLower()));

	}
	
	public virtual void PlaySoundEvent(string soundName)
	{
		
		OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.PlaySound, soundName.ToLower()));
		
	}

	public virtual void SpasticityEvent(int keyIndex)
	{
		OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.Spasticity, keyIndex));
	}

	#endregion

	public override void Destroy()
	{
		base.Destroy ();

		// After the base teardown, the controller is told to disable this projectile, and then the
		// model object is released through ResourceManager.
		if (_Controller != null)
			_Controller.DisabledProjectile(this);	
		DestroyMeshObject();
	}
	
	public virtual void DestroyMeshObject()
	{
		if (_ModelObject != null)
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_ModelObject, 0f);
	}	

	public void SetRadius( float r)
	{
		_Radius = r;
	}

}
