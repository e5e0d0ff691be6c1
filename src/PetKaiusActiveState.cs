/*
 * Active skill of the Kaius pet. On entry it plays the skill1 animation, sends its buffs and
 * spreads falling-rock strikes across the clip. Update drops warning circles at seeded random
 * offsets around the pet, one per spawn interval. When a circle's warning time runs out, Update
 * replaces it with a projectile whose own state machine plays the rock effect until its animations
 * stop. GetLength keeps a private seed chain, so the offsets depend only on the synced seed. Leave
 * clears the start effect and any circles still waiting.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetKaiusActiveState : PetActiveState
{
	/// <summary>
	/// Counts down as circles are placed; Update stops placing them once it reaches zero.
	/// </summary>
	private int _spawnCount = 40;
	private float _spawnDelay = 0.8f;
	private float _duration = 5;
	private float _warnningTime = 0.5f;
	
	private int _useSeed = 0;
	
	protected SimpleEffect _startEffect = null;
	protected List<TargetCircle> _targetCircles = new List<TargetCircle>();
	
	protected List<BuffEvent> _rockBuffEvents = new List<BuffEvent>();
	
	/// <summary>
	/// Starts at 0, so the first circle is placed on the first Update.
	/// </summary>
	float _checkSpawnDelay = 0;
	
	#region constructor
	public PetKaiusActiveState( PetBase owner ) : base( owner ) 
	{
		_isRevive = false;
	}
	#endregion
	
	#region ObjectState
	public override void Enter() 
	{
		base.Enter();
		
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey("atk01"), "AssetBundleCacheAutoDelete", _owner.transform );
		
		// Play returns the clip length, which replaces the default of 5 in the spacing worked out
		// below.
		_duration = _owner._AnimationController.Play( "skill1", WrapMode.Once );
		
		_useSeed = SingletonGameObjectBase<FieldPlayManager>.Instance.GetSyncedSeed();
		
		// Spreads the remaining spawns over the clip minus 1.5 s. For example, a 5 s clip with 40
		// spawns gives 3.5 / 41 ≈ 0.085 s between circles.
		_spawnDelay = (_duration-1.5f) / (_spawnCount+1);
		
		// Buffs of the Active_2 skill travel with each falling rock instead of being applied here.
		_rockBuffEvents = GameUtil.GetBuffs( _owner.GetPetActiveSkillCode( Constants.enumPetActiveSkillType.Active_2 ), _owner );
		
		// A clone of the state's buff list is what gets attached to the owner and distributed on
		// entry.
		List<BuffEvent> tempBuffEvents = GameUtil.CloneBuffList(_BuffEvents);

        _owner.SetSendBuffEvents(tempBuffEvents);

        SingletonGameObjectBase< ObjectManager >.Instance.AutoDistributionBuffs(tempBuffEvents);
	}
	
	public override void Leave()
	{
		base.Leave();		

		if(_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}
		
		if(_targetCircles.Count>0)
		{
			// Walks backward so that removing by element skips no entries; circles cleared here
			// never turn into rocks.
			for(int i=_targetCircles.Count-1; i >=0; i--)
			{
				SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_targetCircles[i]._TargetCircle.GetHashCode());
				_targetCircles.Remove( _targetCircles[i] );
			}
		}
		
		_targetCircles.Clear();
	}	
	
	public override void Update() 
	{
		base.Update();
		
		if(_spawnCount>0)
		{
			_checkSpawnDelay-= Time.deltaTime;
			
			if(_checkSpawnDelay <= 0)
			{
				SimpleParticle targetCircle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( _owner.GetEffectPathKey("tempcircle"), "AssetBundleCacheAutoDelete", _owner.transform );
				// Reparenting under the particle manager keeps the circle where it was placed when
				// the pet moves. The offset that follows calls GetLength twice, once for forward
				// and once for right.
				targetCircle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
				//목표설정.
				
				targetCircle.transform.position = targetCircle.transform.position + _owner.transform.forward * GetLength() + _owner.transform.right * GetLength();
				
				TargetCircle temp = new TargetCircle();
				temp._TargetCircle = targetCircle;
				temp._WarningTime = _warnningTime;
				
				_targetCircles.Add( temp );
				
				--_spawnCount;
				
				_checkSpawnDelay = _spawnDelay;
			}
		}
		
		// Iterates backward because expired circles are removed inside the loop.
		for(int i=_targetCircles.Count-1; i >=0; i--)
		{
			if(_targetCircles[i]._WarningTime > 0)
			{
				_targetCircles[i]._WarningTime -= Time.deltaTime;
			}
			
			if(_targetCircles[i]._WarningTime <= 0)
			{
				// Each rock gets a fresh state machine that runs ready, then play, then finish,
				// and carries the Active_2 buffs in its info.
				Proj.EffectProjectileInfo tempInfo = (Proj.EffectProjectileInfo)GameUtil.GetDefaultEffectProjectileInfo(_owner, _rockBuffEvents);
				
				StateMachine<Constants.ObjectState, object> sm = new StateMachine<Constants.ObjectState, object>();
				
				sm.SetGlobalState( new EffectProjectileGlobalState() );
				sm.AddState( Constants.ObjectState.CommonStart, new PetKaiusFallingRockProjectileReadyState()  );
				sm.AddState( Constants.ObjectState.CommonMove, new PetKaiusFallingRockProjectilePlayState()  );
				sm.AddState( Constants.ObjectState.CommonEnd, new PetKaiusFallingRockProjectileFinishState()  );
				
				SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey("atk01_falling_rock"), "AssetBundleCacheAutoDelete", _targetCircles[i]._TargetCircle.transform.position, _targetCircles[i]._TargetCircle.transform.rotation);
				
				if(effect!=null)
				{
					// The effect is stopped and taken out of EffectManager before it is handed to
					// the projectile, whose play state starts it.
					effect.Stop();
					
					SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
					
					tempInfo._Effect = effect;
					tempInfo._Type = Proj.Type.Effect;
					
					Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( 0, null, _targetCircles[i]._TargetCircle.transform.position, tempInfo, sm, _owner.transform);
					projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
				}
				
				SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_targetCircles[i]._TargetCircle.GetHashCode());
				_targetCircles.Remove( _targetCircles[i] );
			}
		}
	}
	#endregion
	
	#region MessageHandle
	/// <summary>
	/// Buff animation events are consumed here, so buffs go out only once, in Enter; all other
	/// events fall through to the base state.
	/// </summary>
	public override bool OnMessage( object sender, BaseEvent evt )
	{
		bool isHandle = false;		
		if( evt._commonEventType == CommonEventType.AnimationEvent)
		{
			AnimationEvent aniEvt = evt as AnimationEvent;
			
			switch(aniEvt._AniEventType)
			{
			case AnimationEventType.Buff:
				{				
					isHandle = true;
				}
				break;	
			}
		}
		
		if(isHandle) return true;		
		
		return base.OnMessage(sender , evt );
	}
	#endregion
	
	protected float GetLength()
	{
		int direction = 1;
		
		// The global Random seed is saved and restored around these draws, so other Random users
		// are unaffected and this chain advances only through _useSeed.
		int tempSeed = UnityEngine.Random.seed;
		UnityEngine.Random.seed = _useSeed;
		// Range(0, 10000) * 0.01 lies in 0..100, so values below 50 flip the sign with about even
		// odds.
		if(UnityEngine.Random.Range( 0f, 10000.0f) * 0.01f < 50.0f)
		{
			direction = -1;
		}
		
		// The magnitude lies between 0.005 and 0.08, so a result might be -0.03 or 0.03.
		float value = UnityEngine.Random.Range(0.005f, 0.08f);
		
		// The next seed is drawn from the current sequence, so the same starting seed always
		// yields the same chain of offsets.
		_useSeed = UnityEngine.Random.Range(1, 10000);
		UnityEngine.Random.seed = tempSeed;
		
		return direction * value;
	}
	
	public class TargetCircle
	{
		public SimpleParticle _TargetCircle;
		
		public float _WarningTime; 
	}
	
    #region Projectile
    public class PetKaiusFallingRockProjectileReadyState : BaseProjectileState
    {
        #region constructor
        public PetKaiusFallingRockProjectileReadyState()
        {
        }
        public PetKaiusFallingRockProjectileReadyState(Projectile owner)
            : base(owner)
        {
        }
        #endregion

        #region ObjectState
        public override void Enter()
        {
            // Moves straight to the play state, so the rock starts with no delay.
            _owner.ChangeState(Constants.ObjectState.CommonMove);
        }
        #endregion
    }
    
    public class PetKaiusFallingRockProjectilePlayState : BaseProjectileState
    {
        protected EffectProjectile _effectProjectile = null;
        protected UnityEngine.Animation[] _animations = null;

        #region constructor
        public PetKaiusFallingRockProjectilePlayState()
        {
        }
        public PetKaiusFallingRockProjectilePlayState(Projectile owner)
            : base(owner)
        {
        }
        #endregion

        #region ObjectState
        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);
            // Cast here because Enter and Update need the effect held by the EffectProjectile.
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void Enter()
        {
            base.Enter();

            _effectProjectile._Effect.Play();
            _animations = _effectProjectile._Effect.GetComponentsInChildren<UnityEngine.Animation>();
        }

        public override void Update()
        {
            // Finishes as soon as no child Animation is playing, which also covers the case where
            // none were found.
            bool isFinish = true;
            if (_animations != null)
            {
                for (int i = 0; i < _animations.Length; ++i)
                {
                    if (_animations[i].isPlaying == true)
                    {
                        isFinish = false;
                        break;
                    }
                }
            }

            if (isFinish == true)
                _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
        }
        #endregion
    }
    
    public class PetKaiusFallingRockProjectileFinishState : BaseProjectileState 
    {
        #region constructor
        public PetKaiusFallingRockProjectileFinishState()
        {
        }
        public PetKaiusFallingRockProjectileFinishState(Projectile owner)
            : base(owner)
        {
        }
        #endregion

        #region ObjectState
        public override void Enter()
        {
            // Shrinks the projectile to zero scale before marking it finished.
            _owner.transform.localScale = new UnityEngine.Vector3(0f, 0f, 0f);
            _owner.SetFinished(true);
        }
        #endregion
    }
    #endregion
} // PetKaiusActiveState
