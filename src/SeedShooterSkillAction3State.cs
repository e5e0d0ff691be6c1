/*
 * Drives the seed shooter's third skill, which drops seeds that burst when an enemy is near or
 * when their time ends. StartSkillAnimation plays the one-shot skill clip and a start effect. Each
 * Attack animation event rebuilds a list of landing positions around the target and spawns one
 * seed at the next unused index, then advances _spawnIndex, which Leave resets. Each seed runs its
 * own state machine: SeedShooterReadyState waits for the seed's start animation, then
 * SeedShooterGroundPlayState waits on the ground, applies the buffs once, shows the burst and
 * moves the seed to CommonEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeedShooterSkillAction3State : MonsterSkillStateBase
{
	// Neck Transform
	protected Transform					_neck05Trans;
	
	/// <summary>
	/// Start effect created in each cast and deleted in Leave.
	/// </summary>
	protected SimpleEffect				_attackEff;

	/// <summary>
	/// Landing points, rebuilt on every Attack event; each event uses only the entry at
	/// _spawnIndex.
	/// </summary>
	List<Vector3>						_attackPostionList;

	/// <summary>
	/// Counts the seeds spawned in this cast; once it reaches the list size, further Attack events
	/// spawn nothing.
	/// </summary>
	int									_spawnIndex = 0;
	/// <summary>
	/// Number of positions generated each time, which caps a cast at 10 seeds.
	/// </summary>
	int									_attackCount = 10;
	
	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterSkillAction3State( MonsterRootBase owner )
	: base( owner )
	{
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName( 3 );
	}
	//-------------------------------------------------------------------------------------------------------------------
	public override void Enter()
	{
		base.Enter();
	}

	/// <summary>
	/// Drops the cast when there is no target. Otherwise it creates the position list and finds the
	/// neck bone on first use, stops movement, plays the single skill clip and attaches the start
	/// effect to the owner.
	/// </summary>
	public override void StartSkillAnimation()
	{
        if( _owner._TargetObject == null )
        {
            _owner.ChangeState( Constants.ObjectState.ActorNextActionThink, true );
            return;
        }

		if( _attackPostionList == null )
		{
			_attackPostionList = new List<Vector3>();
		}

		if( _neck05Trans == null )
		{
			_neck05Trans = GameUtil.FindTransformByName( _owner.transform, "neck_05" );
		}

		_owner._MoveController.Stop();
		_owner._AnimationController.Play( GetSkillAnimationName(), WrapMode.Once, false );

		_attackEff = SingletonGameObjectBase<EffectManager>.		Instance.CreateEffect( _owner.GetEffectPathKey( "atk3_start" ), "AssetBundleCacheAutoDelete", _owner.transform, null );
		_attackEff.SetOwner( _owner );
	}

	/// <summary>
	/// Fills the list with _attackCount points. The first point is the centre, and each later point
	/// is the centre plus an offset of radius plus up to 0.05 on both x and z, with each axis
	/// flipped on its own roll. This puts later points near the four diagonal corners around the
	/// target; e.g. radius 1, rolls 0.02 and 0.03, with only z flipped, gives the offset (1.02, 0,
	/// -1.03).
	/// </summary>
	void MakeAttackPosition()
	{
		_attackPostionList.Clear();

		float radius = _owner._Radius;		
		// Fallback centre when there is no target: 3 × 0.01 = 0.03 units in front of the owner.
		Vector3 orijinPos = _owner.transform.position + _owner.transform.forward * 3f * 0.01f;
		if( _owner._TargetObject != null )
		{
			orijinPos = _owner._TargetObject.transform.position;
		}
		
		for( int i = 0; i < _attackCount ; i++ )
		{
			Vector3 spawnPos = Vector3.zero;	

			if( i > 0 )
			{							
				bool bMinusX = false;
				bool bMinusZ = false;
				
				// The integer Random.Range excludes its upper bound, so rolls run from 1 to 99,
				// and 51 to 99 flips the axis: 49 chances in 99.
				if( Random.Range( 1, 100 ) > 50 )
				{
					bMinusX = true;
				}
				
				if( Random.Range( 1, 100 ) > 50 )
				{
					bMinusZ = true;
				}
				
				// The float range includes both ends, so each extra offset lies between 0 and just
				// under 0.05.
				float x = Random.Range( 0.0f, 0.049999997f );
				float z = Random.Range( 0.0f, 0.049999997f );
				
				spawnPos.x = x + radius;
				spawnPos.z = z + radius;

				if( bMinusX == true )
				{
					spawnPos.x = spawnPos.x * -1.0f;
				}
				
				if( bMinusZ == true )
				{
					spawnPos.z = spawnPos.z * -1.0f;
				}

				_attackPostionList.Add(orijinPos + spawnPos);
			}
			else
			{
				// Entry 0 has no offset and is computed the same way as orijinPos.
				Vector3 target = _owner.transform.position + _owner.transform.forward * 3f * 0.01f;
				if( _owner._TargetObject != null )
				{
					target = _owner._TargetObject.transform.position;
				}

				_attackPostionList.Add(target);
			}
		}
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override void Update()
	{	
		base.Update();
	}
	//-------------------------------------------------------------------------------------------------------------------
	public override void Leave()
	{
		base.Leave();

		// Deletes the start effect, empties the positions and resets _spawnIndex, so the next cast
		// starts again from the first seed.
		if( _attackEff != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _attackEff.GetHashCode() );
			_attackEff = null;
		}

		if( _attackPostionList != null )
		{
			_attackPostionList.Clear();
		}

		_spawnIndex = 0;
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override bool OnMessage( object senderObj, BaseEvent evt )
	{
		bool isConsume = false;
		switch( evt._commonEventType )
		{
		// Animation 이벤트 메시지
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch( aniEvent._AniEventType )
			{
			// 공격
			case AnimationEventType.Attack:
				// Positions are rolled again before each spawn, so each seed uses a fresh point at
				// its index; e.g. the third Attack event uses entry 2 of a new list.
				MakeAttackPosition();
                SpawnSeeds();
				isConsume = true;
				break;
			
			// Other events are swallowed here so the base state never sees them.
			case AnimationEventType.Other:
				isConsume = true;
				break;
			}
			break;
		}
		
		if( isConsume == true )
		{
			return true;
		}
		
		return base.OnMessage( senderObj, evt );
	}


	#region Private func

	/// <summary>
	/// Builds one seed projectile and reads its life from the skill-3 row of the data table. It
	/// sets up a three-state machine of ready, ground and finish, creates the seed at the current
	/// position, then advances the index.
	/// </summary>
	void SpawnSeeds()
	{
		// Stops once every generated position has been used.
		if(_spawnIndex >= _attackPostionList.Count)
		{
			return;
		}
		
		Proj.EffectProjectileInfo effProjInfo = GameUtil.GetDefaultEffectProjectileInfo( _owner, _BuffEvents );
		
		int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.
			Instance.GetData( _owner._ObjectCode, "monster_skill3_code" );
		
		float lifeValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.          Instance.GetData( skillCode, "proj_lifevalue" );
		
		// A new machine and new state objects for each seed keep each seed's timers and flags
		// separate.
		StateMachine<Constants.ObjectState, object>			stateMachine = new StateMachine<Constants.ObjectState, object>();
		
		SeedShooterReadyState seedShooterReadyState = new SeedShooterReadyState();
		// This value goes to the base ProjectileReadyState, because this subclass does not
		// override SetActionValue.
		seedShooterReadyState.SetActionValue(0.6f);
        stateMachine.AddState( Constants.ObjectState.CommonStart, seedShooterReadyState );
		
		//Ground State
		SeedShooterGroundPlayState groundState = new SeedShooterGroundPlayState();
		// The same life value sets both the projectile info and the ground state's play time.
		effProjInfo._LifeValue = lifeValue;
		groundState.SetActionValue(effProjInfo._LifeValue, _owner.GetEffectPathKey("atk3_seed_boom"));
		stateMachine.AddState(Constants.ObjectState.CommonMove, groundState);

		stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState() );	
		
		SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( _owner.GetEffectPathKey( "atk3_seed_drop" ), "AssetBundleCacheAutoDelete",
		                                          _attackPostionList[_spawnIndex], effProjInfo,
		                                          stateMachine, null, true );
		_spawnIndex++;
	}

	#endregion

	//=====================================================================================================================
	// ReadyState
	//=====================================================================================================================	
	public class SeedShooterReadyState : ProjectileReadyState
	{		
		/// <summary>
		/// Owner cast to EffectProjectile. If the owner is another projectile kind, this stays
		/// null, no animation is found and Update does nothing.
		/// </summary>
		protected Projectile				_effectProjectile;

		/// <summary>
		/// Animation on the projectile's first child, which plays the seed's start clip.
		/// </summary>
		protected Animation					_effAnimation;
		
		//-------------------------------------------------------------------------------------------------------------------
		public SeedShooterReadyState()
		{
		}
		
		//-------------------------------------------------------------------------------------------------------------------
		public SeedShooterReadyState( Projectile owner )
		: base( owner )
		{
			_effectProjectile = _owner as EffectProjectile;

			if( _effectProjectile != null )
			{
				_effAnimation = _effectProjectile.transform.GetChild(0).GetComponent<Animation>();
			}
		}
		/// <summary>
		/// Repeats the constructor lookup, so a state built without an owner still finds the
		/// animation once SetOwner gives it one.
		/// </summary>
		public override void SetOwner( Projectile owner )
		{
			base.SetOwner( owner );
			_effectProjectile = _owner as EffectProjectile;
			
			if( _effectProjectile != null )
			{
				_effAnimation = _effectProjectile.transform.GetChild(0).GetComponent<Animation>();
			}
		}
		
		//-------------------------------------------------------------------------------------------------------------------
		public override void Enter()
		{
			base.Enter();
			
			if( _effAnimation != null )
			{
				_effAnimation.Play( "seedshooter_atk03_seed_start_effect" );
			}
		}
		
		//-------------------------------------------------------------------------------------------------------------------
		public override void Update()
		{
			if( _effAnimation == null )
			{
				return;
			}
			
			// When the start clip ends, the seed moves to CommonMove, which SpawnSeeds maps to the
			// ground state.
			if(_effAnimation.isPlaying == false)
			{
				_effectProjectile.ChangeState( Constants.ObjectState.CommonMove, true );

			}
		}

	}

	/// <summary>
	/// Holds a landed seed until an enemy is found in range or its play time ends, then applies the
	/// seed's buffs once, shows the burst and ends the seed.
	/// </summary>
	public class SeedShooterGroundPlayState : BaseProjectileState
	{
		// 플레이 시간
		protected float							_playTime;

		// Attack Tick
		protected float							_atkTick = 0.05f;
		protected float							_curTick;
		
		protected Projectile					_effectProjectile;

		/// <summary>
		/// Effect key for the burst, set through SetActionValue.
		/// </summary>
		protected int							_effectPathKey;
		/// <summary>
		/// Set after the first Attack event, so Update stops searching and counting from then on.
		/// </summary>
		private bool _bUsed;


		/// <summary>
		/// Copy of the seed's buffs used for the range search in Update; OnMessage replaces it with
		/// a fresh clone before applying.
		/// </summary>
		List<BuffEvent>							_tempBuffs;
		
		#region Ctor
		public SeedShooterGroundPlayState()
		{
			
		}
		
		public SeedShooterGroundPlayState( Projectile owner )
		: base( owner )
		{
			_effectProjectile = owner as EffectProjectile;
		}
		
		public override void SetOwner( Projectile owner )
		{
			base.SetOwner( owner );
			_effectProjectile = _owner;
		}
		#endregion

		/// <summary>
		/// Expects the play time as a float in args[0] and the effect key as an int in args[1]; a
		/// value of any other type leaves that field unchanged.
		/// </summary>
		public override void SetActionValue( params object[] args )
		{

			if( args[0] is float )
				_playTime = (float)args[0];
			if(args[1] is int)
				_effectPathKey = (int)args[1];
		}	
		
		//-------------------------------------------------------------------------------------------------------------------
		public override void Enter()
		{
			base.Enter();
			
			_bUsed = false;

			// The first buff in the search copy gets a 360 angle, and this copy is used only for
			// the range search in Update.
			_tempBuffs = GameUtil.CloneBuffList( _owner._Buffs );
			if( _tempBuffs.Count > 0 )
				_tempBuffs[0]._BuffAngle = 360.0f;

			if( _effectProjectile == null )
				_effectProjectile = _owner as EffectProjectile;
			// Resets the seed's scale to 1 when it lands.
			_effectProjectile.transform.localScale = Vector3.one;

			// Plays the idle clip only if the first child has an Animation component.
			if(_effectProjectile.transform.GetChild(0).animation != null)
			{
				_effectProjectile.transform.GetChild(0).animation.Play("seedshooter_atk03_seed_idle_effect");
			}
			
		}
		
		//-------------------------------------------------------------------------------------------------------------------
		public override void Update()
		{
			if (_bUsed == true)
			{
				return;	
			}

			// Each frame either counts play time down or searches for enemies; e.g. a play time of
			// 3 bursts about 3 seconds after landing unless an enemy is found first.
			if( _playTime > 0 )
			{
				_playTime -= Time.deltaTime;
			}
			
			if( _playTime <= 0 )
			{
				_effectProjectile.OnMessage( _effectProjectile, new AnimationEvent( "", AnimationEventType.Attack, 0 ) );
			}
			else
			{
				// Searches at the seed's x and z but at its spawn height, along its normalized
				// move direction.
				List<ObjectBase> enemies = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets( _tempBuffs, new Vector3(_owner.transform.position.x, _owner._SpawnHeight, _owner.transform.position.z), _owner._MoveDirection.normalized );
				if( enemies.Count > 0 )
				{
					_effectProjectile.OnMessage( _effectProjectile, new AnimationEvent( "", AnimationEventType.Attack, 0 ) );
				}
			}			
		}
		
		//-------------------------------------------------------------------------------------------------------------------
		public override void Leave()
		{
			base.Leave();
		}
		
		//-------------------------------------------------------------------------------------------------------------------
		public override bool OnMessage( object sender, BaseEvent evt )
		{
			// Always returns false, even for the Attack event it handles.
			switch( evt._commonEventType )
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch( aniEvent._AniEventType )
				{
				case AnimationEventType.Attack:
			
					// Applies a fresh clone of the buffs, not the 360-angle search copy made in
					// Enter.
					_tempBuffs = GameUtil.CloneBuffList( _owner._Buffs );

					// With no buffs, nothing is applied and the seed does not change state, but
					// _bUsed still stops any further checks.
					if( _tempBuffs.Count > 0 )
					{
						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( _tempBuffs, _owner.transform.position );
				
						SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_effectPathKey, "AssetBundleCacheAutoDelete",
						                                                                            	        _owner.transform.position, _owner.transform.rotation);
						// The burst effect removes itself after 0.7 seconds.
						if( effect != null )
							effect.SelfDestroy( 0.7f );

						_effectProjectile.ChangeState( Constants.ObjectState.CommonEnd, true );

						SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(452301, 1.0f, false);
					}
					_bUsed = true;
					break;
				}
				
				break;
			}
			return false;
		}
	}
}
