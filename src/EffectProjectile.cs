using UnityEngine;
using Proj;

//! @class EffectProjectile
//! @brief 이펙트형 프로젝트를 구현한다.
public class EffectProjectile : Projectile
{
	//! @fn EffectProjectile()
	//! @brief 생성자
	public EffectProjectile()
	{
	}

	//! @var _AnimationName
	//! @brief 재생 할 모션의 이름
	public string _AnimationName
	{
		get;
		protected set;
	}

	//! @var _DelayTime
	//! @brief 시작후부터 충돌 되기 까지 딜레이 되는 시간
	public float _DelayTime
	{
		get;
		protected set;
	}

	//! @var _Effect
	//! @brief 충돌시 플레이 시킬 이펙트 인스턴스.
	public SimpleEffect _Effect
	{
		get;
		protected set;
	}

	//! @fn override void Initialize(GameObject modelObject, ProjectileInfo info, StateMachine<Constants.ObjectState, System.Object> settingStateMachine)
	//! @brief 초기화 처리를 한다.
	//! @param[in] info. 투사체의 상세 정보
	//! @param[in] stateMachine.오브젝트가 가질 상태 머신
	public override void Initialize(GameObject modelObject, Proj.ProjectileInfo info, StateMachine<Constants.ObjectState, System.Object> settingStateMachine)
	{
		// If info is not an EffectProjectileInfo, the animation name, delay and effect keep their
		// defaults.
		Proj.EffectProjectileInfo projectileInfo = info as Proj.EffectProjectileInfo;

		if (null != projectileInfo)
		{
			//! @var _AnimationName
			//! @brief 재생 할 모션의 이름
			_AnimationName = projectileInfo._AnimationName;

			//! @var _DelayTime
			//! @brief 시작후부터 충돌 되기 까지 딜레이 되는 시간
			_DelayTime = projectileInfo._DelayTime;

			//! @var _Effect
			//! @brief 충돌시 플레이 시킬 이펙트 인스턴스.
			_Effect = projectileInfo._Effect;
			
			if(_Effect != null)
			{
				//! 이펙트 부모 처리
				_Effect.SetParent(transform);

				_Effect.SetOwner(this);

				//! 이펙트 위치 처리
				_Effect._RootObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				_Effect._RootObject.transform.localRotation = Quaternion.identity;
			}
		}

		//! 기본 처리
		base.Initialize(modelObject, info, settingStateMachine);


		//! 빌보드 넘기기
        SelfBillBoard[] billboards = base.gameObject.GetComponentsInChildren<SelfBillBoard>();
        for (int i = 0; i < billboards.Length; ++i)
        {
            if (billboards[i]._TraceActor && _ShootingOwner != null)
            {
                billboards[i]._OwnerTransform = _ShootingOwner.transform;
            }
        }
	}

	//! @fn override void InitStateMachine()
	//! @brief 상태머신을 초기화 한다.
	public override void InitStateMachine()
	{
		//! @var _StateMachine
		//! @brief 상태 머신
		//!   이 프로젝터일이 바라보는 상태 머신.
		if (_StateMachine == null)
		{
			// The default state machine is built only when none was supplied in Initialize.
			_StateMachine = new StateMachine<Constants.ObjectState, System.Object>();

			_StateMachine.SetGlobalState(new EffectProjectileGlobalState(this));

			_StateMachine.AddState(Constants.ObjectState.CommonStart, new EffectProjectileReadyState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonMove, new EffectProjectilePlayState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new EffectProjectileFinishState(this));
		}

		//! @brief 첫 상태를 시작 상태로 초기화
		ChangeState(Constants.ObjectState.CommonStart);
	}

	//! @fn override void DestroyMeshObject()
	//! @brief 가지고 있는 메쉬 오브젝트를 파괴한다.
	public override void DestroyMeshObject()
	{
		base.DestroyMeshObject();

		if (_Effect != null)
		{
			// Destroyed immediately. Nulling the field keeps a second call from touching it.
			_Effect.SelfDestroy(0f);
			_Effect = null;
		}
	}

}

//! @class EffectProjectileFinishState
//! @brief Effect 끝 처리 상태
public class EffectProjectileFinishState : CommonDestoryState
{
    //! @fn EffectProjectileFinishState()
    //! @brief 생성자
    public EffectProjectileFinishState() : base()
    {
    }

    //! @fn EffectProjectileFinishState(Projectile owner)
    //! @brief 생성자
    //! @param[in] owner. 이 상태의 실행 주체인 프로젝터일
    public EffectProjectileFinishState(Projectile owner) : base(owner)
    {
    }

    //! @fn override void Enter()
    //! @brief 상태 머신의 상태가 현재 상태로 전이되었을 때 실행된다.
    public override void Enter()
    {
        // Scale zero hides the projectile before it is marked finished.
        _owner.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		_owner.SetFinished(true);
    }

}
