using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Values passed to SimpleEffect.Init for the effect's root object and parenting.
/// </summary>
public class EffectInfo
{
	public GameObject	_RootObject;
	public bool			_IsCustomParent;
	public float		_TargetScale = 1;
}

[System.Serializable]
public class SimpleEffect : MonoBehaviour
{
    protected ObjectBase _owner;							// Animation을 날려줄 ObjectBase
	
	protected bool									_isCustomParent;		// 부모가 있는 이펙트인가
	
    protected List< Animation > _animations = new List< Animation >();
	
	public float _TargetScale = 1;		// 이펙트의 크기 
	
	protected bool _isDelete = true;				// 이펙트 오브젝트를 Hide or Delete 여부
	
	private bool _reserveHideAnimation;				// 예약 hide
	private float _reserveHideDelay;				// 예약 hide 시간
	

	/// <summary>
	/// Hides Component.transform, returning the root object's transform rather than this
	/// component's own.
	/// </summary>
	public Transform transform { get { return _RootObject.transform; } }
	public ParticleController _ParticleController { get; protected set; }	// 파티클 낮은버젼으로 출력하기 위한 Controller
	public GameObject _RootObject{ get; protected set; }		// Hierarchy상의 이펙트 오브젝트
	public int _Uid { get; protected set; }						// Effect를 구분하기 위한 UID
	public float _DefaultScale { get; protected set; }			// 기본 크기
	public GameObject _ThisObj { get; protected set; }			// 해당 Effect를 생성시킨 Owner의 Poolobject ex) Skill,Monsterinfo,SkillEffect 
	public GameObject _MeshObject { get; protected set; }		// Effect안의 MeshObject (Billboard 제작중) 

	/// <summary>
	/// Effect 안의 Animation 중 재생 중인 것이 있는지 여부
	/// </summary>
	public bool _IsAnimationPlaying
	{
		get
		{
			// Searches under this component's object, not under _RootObject.
			Animation[] anis = this.GetComponentsInChildren < Animation >();
			
			if ( anis != null )
			{
				for( int i = 0; i < anis.Length; i++ )
				{
					if ( anis[i].isPlaying )
						return true;
				}
			}
			
			return false;
		}
	}

	public void OnOffDelete( bool onoff ) { _isDelete = onoff; }
	
	protected void InitEffect()
	{
		_DefaultScale = 1f;
		
		Animation[] anis = _RootObject.GetComponentsInChildren<Animation>();
		
		if ( anis != null )
		{
			for( int i = 0; i < anis.Length; i++ )
			{
				// Every clip starts from time 0 at speed 1 when the effect is set up.
				foreach( AnimationState state in anis[i] )
				{
					//pvp시 이펙트 출력 오류로 인해 클립을 플레이 할 때 항상 시간 0부터 플레이.
					state.time = 0;			// 애니메이션 시간을 0으로
					state.speed = 1;		// 플레이 스피드 셋팅
				}
				
				// The Animation list only grows here; Init called twice on one instance adds the
				// same animations again.
				_animations.Add( anis[i] );
			}
		}
		
		InitParticleSystem();
	}
	
	/// <summary>
	/// Effect에 있는 ParticleSystem 가져오기
	/// </summary>
	protected void InitParticleSystem()
	{

		if ( _RootObject.GetComponentsInChildren<ParticleSystem>() != null && _RootObject.GetComponentsInChildren<ParticleSystem>().Length > 0 )
        {
            if( _ParticleController == null )
            {
                _ParticleController = _RootObject.GetComponentInChildren<ParticleController>();
            }

            if ( _ParticleController == null )
            {
                _ParticleController = _RootObject.AddComponent<ParticleController>();
            }
        }
	}
	
	/// <summary>
	/// Effect내에 있는 Animation에 들어있는 Clip의 Length를 가져오는 메소드
	/// </summary>
	/// <returns>Clip Length</returns>
	public float GetClipLength()
	{
		// Returns the length of the first clip found, not the longest; 0 when no animation holds a
		// clip.
		for( int i = 0; i < _animations.Count; i ++)
		{
			foreach( AnimationState state in _animations[i] )
			{
				return state.length;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Clip 플레이 스피드 조절.
	/// </summary>
	public void SetAnimationSpeed( float speed )
	{
		for( int i = 0; i < _animations.Count; i ++)
		{
            if( _animations[ i ] == null )
            {
                Debug.LogError( "_animations is null : " + i );
                continue;
            }

			foreach( AnimationState state in _animations[i] )
			{
				state.speed = speed;	
			}
		}
		
		if( _ParticleController != null )
		{
			_ParticleController.SetPlaySpeed( speed );	
		}
		
	}

    /// <summary>
    /// Clip 플레이 스피드 조절.
    /// </summary>
    public void SetAnimationSpeed( float speed, string clipName )
    {
        for ( int i = 0; i < _animations.Count; i++ )
        {
            // Only animations that contain the named clip change; the particle speed changes
            // either way.
            if ( _animations[ i ].GetClip( clipName ) != null )
                _animations[ i ][ clipName ].speed = speed;
        }

        if ( _ParticleController != null )
        {
            _ParticleController.SetPlaySpeed( speed );
        }
    }

	/// <summary>
	/// Object가 널이 아니면 Owner을 set하고 Billboard를 부착한 메쉬가 있으면 billboard를 init한다.
	/// </summary>
	/// <param name='owner'>
	/// Owner.
	/// </param>
	public bool SetOwner( ObjectBase owner )
	{
        if ( owner != null )
		{
			_owner = owner;
			
			// billboard가 타겟설정된 것이 있으면 타겟 셋팅해줌
            SelfBillBoard[] billboard = _RootObject.GetComponentsInChildren< SelfBillBoard >();
            // Only billboards marked _TraceActor follow the owner's transform.
            for( int i=0;i<billboard.Length;i++ )
            {
                if( billboard[ i ]._TraceActor )
                {
                    billboard[ i ]._OwnerTransform = _owner.transform;
                }
            }
            return true;
		}
        return false;
	}
	
	/// <summary>
	/// 기본 Effect Scale값을 지정한다. default 1
	/// </summary>
	/// <param name='scale'>
	/// Scale.
	/// </param>
	public void SetDefaultScale( float scale )
	{
		_DefaultScale = scale;	
	}
	
	/// <summary>
	/// Effect를 초기화 시킨다.
	/// </summary>
	/// <param name='uid'>
	/// Uid.
	/// </param>
	/// <param name='thisObj'>
	/// This object.
	/// </param>
	/// <param name='meshObject'>
	/// Mesh object.
	/// </param>
	/// <param name='info'>
	/// Effect info.
	/// </param>
	public void Init( int uid, GameObject thisObj, GameObject meshObject, EffectInfo info )
	{
		_Uid = uid;
		_RootObject = info._RootObject;
		_isCustomParent = info._IsCustomParent;
		_ThisObj = thisObj;
		_MeshObject = meshObject;
		
		InitEffect();
	}
	
	/// <summary>
	/// Returns a hash code for this instance.
	/// </summary>
	/// <returns>
	/// A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.
	/// </returns>
	public int GetHashCode()
	{
		return _Uid;
	}
	
	/// <summary>
	/// Effect for the self destroy.
	/// </summary>
	/// <param name='time'>
	/// Time.
	/// </param>
	public void SelfDestroy( float time = 0 )
	{
		// With deletion off the effect is only deactivated and the delay is ignored.
		if ( _isDelete )
			RealDestroy( time );
		else
			_RootObject.SetActive( false );
	}
	
	/// <summary>
	/// 지정한 Object를 TweenScale로 조절해준다.
	/// </summary>
	public void TweenScale()
	{
		// A custom parent other than the EffectManager takes the target scale alone; otherwise the
		// owner's scale, then the default scale, sets the size.
		if ( _isCustomParent && ( _RootObject.transform.parent != null && _RootObject.transform.parent != EffectManager.Instance.gameObject.transform ) )
		{
			_ThisObj.transform.localScale = Vector3.one * _TargetScale;
		}
		else
		if ( _owner != null )
		{
			// For example a default scale of 2, owner scale (1, 1, 1) and target scale 0.5 give a
			// local scale of (1, 1, 1).
			_ThisObj.transform.localScale = _DefaultScale * _owner.transform.localScale * _TargetScale;
		}
		else
		if ( _ThisObj != null )
		{
			_ThisObj.transform.localScale = _DefaultScale * Vector3.one * _TargetScale;
		}
		else
		{
			this.gameObject.transform.localScale = Vector3.one * _TargetScale;
		}
	}
	
	/// <summary>
	/// Effect._RootObject의 parent지정
	/// </summary>
	/// <param name='parent'>
	/// Parent.
	/// </param>
	public void SetParent( Transform parent = null )
	{
		if ( parent == null )
            parent = EffectManager.Instance.gameObject.transform;
		
		if ( _RootObject != null )
			_RootObject.transform.parent = parent;
		else
			this.GetComponent<Transform>().parent = parent;
	}
	
	/// <summary>
	/// Owner에게 공격 큐를 던진다.
	/// </summary>
	/// <param name='keyIndex'>
	/// Key index.
	/// </param>
	public void SendToOwnerStartAttackEvent( int keyIndex )
	{
        if ( _owner != null )
		{
			Actor actor = _owner as Actor;
			if ( actor != null )
                _owner.OnMessage( this, new AnimationEvent( actor._AnimationController._CurrentClipName, AnimationEventType.Attack, keyIndex ) );
			else
                _owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.Attack, keyIndex ) );
		}
	}

    public void SendToOwnerStartAniEvent()
    {
        if ( _owner != null )
        {
            Actor actor = _owner as Actor;
            if ( actor != null )
                _owner.OnMessage( this, new AnimationEvent( actor._AnimationController._CurrentClipName, AnimationEventType.StartAni, 0 ) );
            else
                _owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.StartAni, 0 ) );
        }
    }

    public void SendToOwnerEndAniEvent()
    {
        if ( _owner != null )
        {
            Actor actor = _owner as Actor;
            if ( actor != null )
                _owner.OnMessage( this, new AnimationEvent( actor._AnimationController._CurrentClipName, AnimationEventType.EndAni, 0 ) );
            else
                _owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.EndAni, 0 ) );
        }
    }
	/// <summary>
	/// Owner에게 effect 생성 큐를 던진다.
	/// </summary>
	/// <param name='effectName'>
	/// Effect name.
	/// </param>
	public void SendToOwnerSpwanEffectEvent( string effectName )
	{
        if ( _owner != null )
		{
            Actor actor = _owner as Actor;
            if ( actor != null )
                _owner.OnMessage( this, new AnimationEvent( actor._AnimationController._CurrentClipName, AnimationEventType.SpawnEffect, effectName ) );
			else
                _owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.SpawnEffect, effectName ) );
		}
	}
	
	
	/// <summary>
	/// Owner에게 Particle 생성 큐를 던진다.
	/// </summary>
	/// <param name='particleName'>
	/// Particle name.
	/// </param>
	public void SendToOwnerSpwanParticleEvent( string particleName )
	{
        if ( _owner != null )
		{
            Actor actor = _owner as Actor;
            if ( actor != null )
                _owner.OnMessage( this, new AnimationEvent( actor._AnimationController._CurrentClipName, AnimationEventType.SpawnParticle, particleName.ToLower() ) );
			else
                _owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.SpawnParticle, particleName.ToLower() ) );
		}
	}
	
	/// <summary>
	/// Owner에게 Sound 생성 큐를 던진다.
	/// </summary>
	/// <param name='soundName'>
	/// Sound name.
	/// </param>
	public void SendToOwnerPlaySoundEvent( string soundName )
	{
        if ( _owner != null )
		{
            Actor actor = _owner as Actor;
            if ( actor != null )
                _owner.OnMessage( this, new AnimationEvent( actor._AnimationController._CurrentClipName, AnimationEventType.PlaySound, soundName.ToLower() ) );
			else
                _owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.PlaySound, soundName.ToLower() ) );
		}
	}
	
	/// <summary>
	/// Owner에게 기타 이벤트를 보낸다. 
	/// </summary>
	public void SendToOwnerOtherEvent( string eventType )
	{
        if ( _owner != null )
		{
            Actor actor = _owner as Actor;
            if ( actor != null )
                _owner.OnMessage( this, new AnimationEvent( actor._AnimationController._CurrentClipName, AnimationEventType.Other, eventType.ToLower() ) );
			else
                _owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.Other, eventType.ToLower() ) );
		}
	}

	/// <summary>
	/// Owner에게 이동 시작 이벤트를 보낸다.
	/// </summary>
    public void SendToOwnerMovingStartEvent( int keyIndex )
    {
        if ( _owner != null )
        {
            Actor actor = _owner as Actor;
            if ( actor != null )
                _owner.OnMessage( this, new AnimationEvent( actor._AnimationController._CurrentClipName, AnimationEventType.MovingStart, keyIndex ) );
            else
                _owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.MovingStart, keyIndex ) );
        }
    }

	/// <summary>
	/// Owner에게 이동 끝 이벤트를 보낸다.
	/// </summary>
    public void SendToOwnerMovingEndEvent( int keyIndex )
    {
        if ( _owner != null )
        {
            Actor actor = _owner as Actor;
            if ( actor != null )
                _owner.OnMessage( this, new AnimationEvent( actor._AnimationController._CurrentClipName, AnimationEventType.MovingEnd, keyIndex ) );
            else
                _owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.MovingEnd, keyIndex ) );
        }
    }

	/// <summary>
	/// Owner에게 경직 이벤트를 보낸다.
	/// </summary>
	public void SendToOwnerSpasticityEvent( int keyIndex )
	{
		if ( _owner != null )
		{
			Actor actor = _owner as Actor;
			if ( actor != null )
				_owner.OnMessage( this, new AnimationEvent( actor._AnimationController._CurrentClipName, AnimationEventType.Spasticity, keyIndex ) );
			else
				_owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.Spasticity, keyIndex ) );
		}
	}

	/// <summary>
	/// Animation 정지
	/// </summary>
	public void Stop()
	{
		Animation[] anis = this.GetComponentsInChildren < Animation >();
		
		if ( anis != null )
		{
			for( int i = 0; i < anis.Length; i++ )
			{
				anis[i].Stop();
				
				foreach( AnimationState state in anis[i] )
				{
					state.time = 0;			// 애니메이션 시간을 0으로
				}
			}
		}

        if ( _ParticleController != null )
        {
            _ParticleController.Stop();
        }
		
	}
	
	public float Play()
	{
		Animation[] anis = this.GetComponentsInChildren < Animation >();
		float maxLength = 0;
		
		if ( anis != null )
		{
			for( int i = 0; i < anis.Length; i++ )
			{
				foreach( AnimationState state in anis[i] )
				{
					state.time = 0;			// 애니메이션 시간을 0으로	
					float duration = state.length;
					// The return value is the longest clip length across all animations, so a
					// caller can wait until every clip has finished.
					if ( duration >= maxLength )
						maxLength = duration;
				}
				
				anis[i].Play();
			}
		}

        if ( _ParticleController != null )
        {
            _ParticleController.Play();
        }
		
		return maxLength;
	}
	
	/// <summary>
	/// 이펙트를 즉시 또는 지정한 시간 이후에 삭제한다.
	/// </summary>
	/// <param name='time'>
	/// Time.
	/// </param>
	public void RealDestroy( float time = 0f )
	{
		if ( time > 0 )
		{
			// StopCoroutine with a new enumerator does not stop the one started earlier, so
			// repeated calls with a delay can run Del more than once.
			StopCoroutine( DelayDestroy( time ) );
			StartCoroutine( DelayDestroy( time ) );
		}
		else
		{
			StopCoroutine( DelayDestroy( time ) );
			
			// Moved back under the EffectManager before deletion so it is not removed along with
			// its previous parent.
			SetParent( EffectManager.Instance.transform );
			
			Del();
		}
	}

	/// <summary>
	/// 지연 지우기를 수행할 경우
	/// </summary>
	/// <returns>
	/// The destroy.
	/// </returns>
	/// <param name='time'>
	/// 지연시간.
	/// </param>
	protected IEnumerator DelayDestroy( float time )
	{
		yield return new WaitForSeconds( time );

		Del();
	}
	
	protected void Del()
	{
		// effect 리스트에서도 지워줘야함
		SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect( GetHashCode() );
		
		// 이펙트를 지운다.
		SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( this.gameObject, 0 );
		
	}
	
	/// <summary>
	/// 지정한 시간 이후에 이펙트를 숨김.
	/// </summary>
	/// <param name="time">숨김 대기 시간</param>
	public void SelfHide( float time )
	{
		// Hiding is counted down in Update, so it only progresses while this component is active
		// and enabled.
		_reserveHideAnimation = true;
		_reserveHideDelay = time;
	}
	
	/// <summary>
	/// 숨김 예약을 취소.
	/// </summary>
	public void CancelSelfHide()
	{
		Stop();
		_RootObject.SetActive( false );
		_reserveHideAnimation = false;
		_reserveHideDelay = 0;
	}

	private void Update()
	{
		if ( _reserveHideAnimation )
		{
			_reserveHideDelay -= Time.deltaTime;
			// When the delay runs out the animations and particles stop and the root object is
			// hidden.
			if ( _reserveHideDelay <= 0f )
			{
				Stop();
				_RootObject.SetActive( false );
				_reserveHideAnimation = false;
				_reserveHideDelay = 0;
			}
		}
	}
}
