/*
 * Drives the seed shooter's second skill as a three-phase spit. StartSkillAnimation reads the
 * attack duration and tick interval from the data table and plays the start clip; Update then
 * steps through Start, Loop and End using _state. During Loop the monster turns toward its target
 * and, on each tick, sends its owner an Attack animation event. When that event reaches OnMessage,
 * the buffs are handed out through ObjectManager, and each target and buff pair is recorded so
 * area buffs land only once per cast. Leave removes the spawned particles and effects, and the
 * nested projectile state applies the same once-per-target rule on a timer for a projectile's
 * life.
 */
using UnityEngine;

public class SeedShooterSkillAction2State : MonsterSkillStateBase
{
	// State
	protected enum State
	{
		/// <summary>
		/// Plays the one-shot start clip; the phase ends when that clip stops playing.
		/// </summary>
		Start,
		/// <summary>
		/// Repeats the loop clip and fires attack ticks until _maxAtkTime seconds have passed.
		/// </summary>
		Loop,
		/// <summary>
		/// Plays the one-shot end clip, then hands over to the attack-delay state.
		/// </summary>
		End,
	}

    #region Temp Change Variable

     /// <summary>
     /// Seconds between attack ticks in Loop. The first StartSkillAnimation replaces the 0.1
     /// default with the table's proj_tic value, or with 0.2 if that value is zero or less.
     /// </summary>
     protected float						_totalDelayTime 	= 0.1f;

	#endregion
	
	// 공격 진행 시간
	protected float							_curAtkTime			= 0;
	// 공격 끝 시간
	protected float?						_maxAtkTime			= null;
	// 공격 진행 Delay Time
	protected float							_curDelayTime		= 0;
	// 공격 시작
	protected bool							_isAttack			= false;
	// 공격 State
	protected State							_state;
	// 바라볼 위치
	protected Vector3?						_targetPos			= null;
	// LookAt 여부
	protected bool							_isLookAt			= false;
	// TargetPos 업데이트 여부
	protected bool							_updatePos			= false;
	
	// 연기 파티클
	protected SimpleParticle				_smokeParticle;
	// 침파티클
	protected SimpleParticle				_spitParticle;
	
	// 타겟 Effect
	protected SimpleEffect					_targetEff;
	
	// Neck05 Transform
	protected Transform						_neck05Trans;
	
	// 공격 Actor 목록
	protected System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>>		_attackedActorSeqs 	= new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>>();
	
	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterSkillAction2State( MonsterRootBase owner )
	: base( owner )
	{
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override void SetActionValue( params object[] args )
	{
		base.SetActionValue( args );
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override string GetSkillAnimationName()
	{
		// Base animation name for skill slot 2; the phase clips add _start, _loop and _end to it.
		return _owner.GetSkillAnimationName( 2 );
	}
	//-------------------------------------------------------------------------------------------------------------------
	public override void Enter()
	{
		base.Enter();
	}

	/// <summary>
	/// Prepares one cast. On the first call it loads the timing from the table and finds the neck
	/// bone that anchors the spit. With no target it falls back to the next-action state; otherwise
	/// it stops movement, plays the start clip and resets the per-cast counters.
	/// </summary>
	public override void StartSkillAnimation()
	{
		// _maxAtkTime stays null only until this first read, so later casts reuse the cached
		// duration and tick without touching the table.
		if( _maxAtkTime == null )
		{
			// The monster's row gives the skill code, and that skill's row holds the duration
			// (proj_lifevalue) and tick length (proj_tic).
			int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.        Instance.GetData( _owner._ObjectCode, "monster_skill2_code"                        );
			_maxAtkTime   = (float)SingletonGameObjectBase<OBTARIX.DataTable>.            Instance.GetData( skillCode, "proj_lifevalue"                        );
            _totalDelayTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.            Instance.GetData( skillCode, "proj_tic"                        );
            // With a zero tick, UpdateLoop would reset the countdown to zero and fire on every
            // frame, so 0.2 seconds is used instead.
            if( _totalDelayTime <= 0.0f )
            {
                _totalDelayTime = 0.2f;
            }            
		}
		
		if( _neck05Trans == null )
		{
			_neck05Trans = GameUtil.FindTransformByName( _owner.transform, "neck_05" );
		}
        
        // Without a target the cast is dropped before any animation or effect starts.
        if( _owner._TargetObject == null )
        {
            _owner.ChangeState( Constants.ObjectState.ActorNextActionThink, true );
            return;
        }
		
		_state = State.Start;
		_owner._MoveController.Stop();
		_owner._TargetPosition	= _owner._TargetObject.transform.position;
		_owner._AnimationController.Play( GetSkillAnimationName() + "_start", WrapMode.Once, false );

		// The counters are reset on every cast because the state object is reused. Starting the
		// countdown at a full interval delays the first hit; e.g. with a 0.2 tick, the first
		// attack fires about 0.2 seconds into Loop.
		_curAtkTime 			= 0;
		_curDelayTime 			= _totalDelayTime;
		_isAttack 				= false;
		_isLookAt				= true;
		// Cleared for the length of the cast and set back to true in Leave.
		_owner._IsLookAttacker	= false;
		_updatePos				= true;
	}

	// Start State Update
	protected void UpdateStart()
	{
		// The start clip plays once, so its stop marks the switch to Loop, which starts the
		// looping clip, the target marker effect and the spit particle on the neck bone.
		if( _owner._AnimationController._IsPlaying == false )
		{
			_state  = State.Loop;
			CleanStartStateEffect();
			_owner._AnimationController.Play( GetSkillAnimationName() + "_loop", WrapMode.Loop, false );
			 _targetEff = SingletonGameObjectBase<EffectManager>.    Instance.CreateEffect( _owner.GetEffectPathKey( "target" ), "AssetBundleCacheAutoDelete", _owner.transform, null );

			// A new spit particle is made only when none is held; CleanLoopStateEffect nulls the
			// field in Leave, so the next cast creates a fresh one.
			if( _spitParticle == null )
			{
				_spitParticle   = SingletonGameObjectBase<ParticleManager>.    Instance.CreateParticle( _owner.GetEffectPathKey( "spit" ), "AssetBundleCacheAutoDelete", _neck05Trans, null );
			}
		}
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	// Loop State Update
	protected void UpdateLoop()
	{
		// This is checked before time is added, so Loop runs until the elapsed time reaches
		// _maxAtkTime; e.g. 3 seconds at 60 fps is about 180 frames. The spit stops looping here,
		// but the particle objects are removed only in Leave.
		if( _curAtkTime >= _maxAtkTime.Value )
		{
			OffLoopStateEffect();
			ChangeEndState();
			return;
		}
		
		_curAtkTime += Time.deltaTime;
		// Example: with a 0.2 tick and 0.05-second frames, the countdown goes 0.15, 0.10, 0.05,
		// 0.0 and fires on the fourth frame, then restarts at 0.2.
		if( _curDelayTime >= 0 )
		{
			_curDelayTime -= Time.deltaTime;
		}

		_owner.RotationTrace( _owner._TargetObject, 48.5f );
		
		if( _curDelayTime <= 0 )
		{
			_curDelayTime = _totalDelayTime;
			// Each tick raises an Attack event tagged with the current loop clip's name; the
			// Attack case in OnMessage applies the buffs.
			_owner.OnMessage( _owner, new AnimationEvent( _owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0 ) );
		}
	}
	//-------------------------------------------------------------------------------------------------------------------
	// Loop State Effect 끄기
	protected void OffLoopStateEffect()
	{
		// Setting loop to false on each system lets the spit finish its current cycle instead of
		// repeating; the SimpleParticle itself stays referenced until CleanLoopStateEffect runs.
		if( _spitParticle != null )
		{
			foreach( ParticleSystem par in _spitParticle._ParticleSystems )
			{
				par.loop = false;
			}
		}
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	// Start State Effect 제거
	protected void CleanStartStateEffect()
	{
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	// Loop State Effect 제거
	protected void CleanLoopStateEffect()
	{
	    // Both managers delete by the object's hash code. Nulling the fields afterwards makes a
	    // second call do nothing.
	    if( _spitParticle != null )
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _spitParticle.GetHashCode() );
			_spitParticle = null;
		}
		
		if( _targetEff != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _targetEff.GetHashCode() );
			_targetEff = null;
		}
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	// End State Effect 제거
	protected void CleanEndStateEffect()
	{
	    // Deletes the smoke created by the 2_smoke event and clears the reference for the next
	    // cast.
	    if( _smokeParticle != null )
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _smokeParticle.GetHashCode() );
			_smokeParticle = null;
		}
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	// End State로 변경
	protected void ChangeEndState()
	{
		// Switching to End stops UpdateLoop from running, so no more attack ticks fire after this.
		_state = State.End;
		_owner._AnimationController.Play( GetSkillAnimationName() + "_end", WrapMode.Once, false );
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	// End State Update
	protected void UpdateEnd()
	{
		// The end clip plays once, so when it stops the cast is over and the owner moves to attack
		// delay.
		if( _owner._AnimationController._IsPlaying == false )
		{
			_owner.ChangeState( Constants.ObjectState.ActorAttackDelay, true );
		}
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override void Update()
	{
		// While the base start delay is running, none of the phases or the facing and tracking
		// updates run.
		if( _checkStartDelay == true )
		{
			UpdateDelay();
			return;
		}
		
		// State에 따라서 Update 처리
		switch( _state )
		{
		case State.Start:		UpdateStart();	break;
		case State.Loop:		UpdateLoop();	break;
		case State.End:			UpdateEnd();	break;
		}
		
		// Uses the target's x and z with the owner's own y, so the owner only turns around the
		// vertical axis and never tilts.
		if( _isLookAt == true && _owner._TargetObject != null )
		{
			_owner.transform.LookAt( new Vector3( _owner._TargetObject.transform.position.x, _owner.transform.position.y, _owner._TargetObject.transform.position.z ) );
		}
		
		if( _updatePos == true && _owner._TargetObject != null )
		{
			_targetPos = _owner._TargetObject.transform.position;
		}
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override void Leave()
	{
		// Runs every cleanup group whatever phase the cast reached, then stops movement and
		// navigation.
		base.Leave();
		CleanStartStateEffect();
		CleanLoopStateEffect();
		CleanEndStateEffect();
		
		_targetPos = null;
		
		// 움직임 멈추기
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop( false );

		// Emptying the hit list lets the next cast hit the same targets again.
		_attackedActorSeqs.Clear();
		// Gives back the attacker-facing flag that StartSkillAnimation cleared.
		_owner._IsLookAttacker = true;
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override bool OnMessage( object senderObj, BaseEvent evt )
	{
		// Returns true for the events it fully handles; everything else, including MovingEnd, is
		// also passed to the base state.
		bool isConsume = false;
		switch( evt._commonEventType )
		{
		// Animation 이벤트 메시지
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			
			switch( aniEvent._AniEventType )
			{
			// 이동 종료
			case AnimationEventType.MovingEnd:
				// MovingEnd stops both the facing updates and the target tracking for the rest of
				// the cast.
				_isLookAt = false;
				_updatePos = false;
				break;
			
			// 이펙트 생성
			case AnimationEventType.SpawnParticle:
				switch( aniEvent._KeyName )
				{
				// The smoke is attached to the neck bone and kept in a field so
				// CleanEndStateEffect can delete it.
				case "2_smoke":
					_smokeParticle  = SingletonGameObjectBase<ParticleManager>.       Instance.CreateParticle( _owner.GetEffectPathKey( aniEvent._KeyName.ToLower() ), "AssetBundleCacheAutoDelete", _neck05Trans, null );
					isConsume = true;
					break;
				}
				break;

			// 공격
			case AnimationEventType.Attack:
				// Works on a clone of the skill's buff list, and the same clone is given to the
				// owner as the buffs it sends.
				System.Collections.Generic.List<BuffEvent> temp = GameUtil.CloneBuffList( _BuffEvents );
				_owner.SetSendBuffEvents( temp );
				
				for( int j=0, countJ=temp.Count;  j<countJ;  j++ )
				{
					switch( temp[j]._BuffCode )
					{
					// These two codes are area buffs, so targets are searched for again around the
					// owner's current position on every tick.
					case 330130010:// 스킬2 영역 공격
					case 330130014:// 펫 스킬2 영역 공격
						System.Collections.Generic.List<ObjectBase> enemies = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets( temp[j], _owner.transform.position );
						
						int seqsCount			= enemies.Count;
						for( int i=0;  i<seqsCount;  i++ )
						{
							bool iseSame = false;
							// Each target takes each of these buffs at most once per cast: after being
							// added to _attackedActorSeqs with the buff, later ticks skip it until Leave.
							for( int n=0;  n<_attackedActorSeqs.Count;  n++ )
							{							
								// A match needs both the target's unique code and the buff code,
								// so a target already hit by one area buff can still take the
								// other.
								if( _attackedActorSeqs[n].Key == enemies[i]._UniqueCode && _attackedActorSeqs[n].Value == temp[j]._BuffCode )
								{
									iseSame = true;
									break;
								}
							}
							
							if( iseSame == false )
							{
								_attackedActorSeqs.Add( new System.Collections.Generic.KeyValuePair<int, int>( enemies[i]._UniqueCode, temp[j]._BuffCode ) );								
								SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent( enemies[i], temp[j] );
							}
						}
						break;
					default:	// 바로 시전 되는 버프를 처리한다
						// Any other buff is cloned and handed out on every tick, with no record
						// per target.
						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff( temp[j].Clone(), null, null );
						break;
					}
				}
				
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
	
	//=====================================================================================================================
	// Projectile State
	//=====================================================================================================================
	public class SeedShooterSkillAction2ProjectilePlayState : BaseProjectileState
	{
		// Total 시간
		protected float							_totalTime;
		// 현재 Tick 시간
		protected float							_curTick;
		// Handle State Tick
		protected float							_totalTick = 0.1f;
		
		// 공격 Actor 목록
		protected System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>>		_attackedActorSeqs 	= new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>>();
		
		//-------------------------------------------------------------------------------------------------------------------
		public SeedShooterSkillAction2ProjectilePlayState()
		{
			
		}
		
		//-------------------------------------------------------------------------------------------------------------------
		public SeedShooterSkillAction2ProjectilePlayState( Projectile owner )
		: base( owner )
		{
		}
		
		//-------------------------------------------------------------------------------------------------------------------
		public override void Enter()
		{
			base.Enter();
			// The projectile lives for its own _LifeValue seconds. On a new state object _curTick
			// starts at zero, so the first Update already fires an attack.
			_totalTime = _owner._LifeValue;
		}

		//-------------------------------------------------------------------------------------------------------------------
		public override void Update()
		{
			// Both timers only count down while they are non-negative; e.g. a _totalTick of 0.1 at
			// 60 fps fires about every six frames while life remains.
			if( _totalTime >= 0 )
			{
				_totalTime -= Time.deltaTime;
			}
			
			// Attack Tick
			if( _curTick >= 0 )
			{
				_curTick -= Time.deltaTime;
			}
			
			// 시간이 다 되었다면다른 State로 넘어간다
			if( _totalTime <= 0 )
			{
                // 파티클 끄기
                foreach( ParticleSystem part in _owner._particleController._ParticleSystems )
                {
                    // Loops are switched off before CommonEnd so the particles wind down rather
                    // than cycling again.
                    part.loop = false;
                }
				_owner.ChangeState( Constants.ObjectState.CommonEnd, true );
				return;
			}
			
			// Tick이 끝나면 공격
			if( _curTick <= 0 )
			{
				_curTick = _totalTick;
				// The tick is sent to the projectile as an Attack event with an empty clip name.
				_owner.OnMessage( _owner, new AnimationEvent( "", AnimationEventType.Attack, 0 ) );
			}
		}
		
		//-------------------------------------------------------------------------------------------------------------------
		public override void Leave()
		{
			base.Leave();
			// Clearing lets a reused state hit the same enemies again.
			_attackedActorSeqs.Clear();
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
					// Iterates the projectile's own buff list directly, whereas the monster state
					// works on a clone.
					foreach( BuffEvent buff in _owner._Buffs )
					{
						switch( buff._BuffCode )
						{
						// The six status buffs and the area buff are searched for around the
						// projectile's position and limited to one hit per enemy.
						case 330120001:// 스킬2 혐오
						case 330120002:// 스킬2 공포
						case 330120003:// 스킬2 경직
						case 330120004:// 스킬2 마비
						case 330120005:// 스킬2 중독
						case 330120006:// 스킬2 출혈
						case 330130010:// 스킬2 영역 공격
							System.Collections.Generic.List<ObjectBase> enemies = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets( buff, _owner.transform.position );

							foreach( ObjectBase enemy in enemies )
							{
								bool iseSame = false;
								// Like the monster-side list, this keeps each enemy to one hit by each
								// of these buffs for this projectile's whole life.
								foreach( System.Collections.Generic.KeyValuePair<int, int> seq in _attackedActorSeqs )
								{
									if( seq.Key == enemy._UniqueCode && seq.Value == buff._BuffCode )
									{
										iseSame = true;
										break;
									}
								}
								
								if( iseSame == false )
								{
									_attackedActorSeqs.Add( new System.Collections.Generic.KeyValuePair<int, int>( enemy._UniqueCode, buff._BuffCode ) );
									SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent( enemy, buff );
								}
							}
							break;
                        default:	// 바로 시전 되는 버프를 처리한다
                            // Other codes are cloned and handed out on every tick, with no record
                            // per enemy.
                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff( buff.Clone(), null, null );
                            break;
						}
					}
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

	}//end of SeedShooterSkillAction2ProjectilePlayState
}
