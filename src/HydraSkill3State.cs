/*
 * Runs skill 3 as a breath in three phases. Start plays the "_start" animation with a start
 * effect. Loop plays the looping animation and the breath effect until _breathTime passes the
 * table's proj_lifevalue. End plays the "_end" animation, then returns the owner to
 * ActorAttackDelay. Early in the loop it spawns a ground projectile that runs its own state
 * machine: GroundPlayState hits targets with buffs at intervals, and GroundFinishState ends it.
 * Leave resets the timers and deletes any effect still alive.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using HuntingSquare.Tools;
using Constants;
using OBTARIX;

public class HydraSkill3State : HydraBaseSkillState
{
	protected enum State
	{
		Start,
		Loop,
		End,
	}
	
	/// <summary>
	/// The current phase. Update dispatches on it, and each phase method moves it forward from
	/// Start to Loop to End.
	/// </summary>
	protected State _state;
	
	protected float _breathTime;
	protected float _groundTime;

	/// <summary>
	/// The number of seconds the breath loop runs, read from proj_lifevalue in Enter. It is also
	/// passed to the ground projectile as the length of its hit window.
	/// </summary>
	protected float _projLifeValue;
	/// <summary>
	/// The number of seconds between ground hits, read from proj_tic and handed to GroundPlayState.
	/// </summary>
	protected float _projTic;

	protected SimpleEffect _startEffect = null;
	protected SimpleEffect _breathEffect = null;
	protected Projectile _groundEffect = null;

	/// <summary>
	/// The seconds of breath before the ground projectile spawns. _atkGround limits that to once
	/// per use until Leave clears it.
	/// </summary>
	protected float _groundDelayTime;
	protected bool _atkGround;

	public HydraSkill3State( MonsterRootBase owner ) : base( owner )
	{
		_skillNumber = 3;
	}
	
	public override void Enter()
	{
		base.Enter();
		
		_state = State.Start;
		_owner._AnimationController.Play( GetSkillAnimationName() + "_start" , WrapMode.Once , true );
		
	    _startEffect = EffectManager.Instance.CreateEffect( 
			_owner.GetEffectPathKey( "skill03_start" ) , 
			"AssetBundleCacheAutoDelete" ,
			_owner.transform
		);
		
		// Moves the start effect 0.045 units below where it was created and matches its playback
		// speed to the owner's attack speed.
		Vector3 pos = _startEffect.transform.position;
		pos.y -= 0.045f;
		_startEffect.transform.position = pos;
		_startEffect.SetAnimationSpeed( _owner._AtkSpeed );
		
		_breathTime = 0.0f;
		
		_groundDelayTime = 0.2f;
		
		// The owner's table row gives the skill 3 code. That skill's row then gives the breath
		// length and the hit interval.
		int skillCode = (int)OBTARIX.DataTable.Instance.GetData( this._owner._ObjectCode , "monster_skill3_code" );
        _projLifeValue = (float)OBTARIX.DataTable.Instance.GetData( skillCode , "proj_lifevalue" );
        _projTic = (float)OBTARIX.DataTable.Instance.GetData( skillCode , "proj_tic" );

	}
	
	public override void Update()
	{
		switch( _state )
		{
		case State.Start :
			UpdateStart();
			break;
		case State.Loop :
			UpdateLoop();
			break;
		case State.End :
			UpdateEnd();
			break;
		}
	}
	
	/// <summary>
	/// When the start animation finishes, switches to the looping animation and replaces the start
	/// effect with the breath effect at the same offset and speed.
	/// </summary>
	protected void UpdateStart()
	{
		if ( !_owner._AnimationController._IsPlaying )
		{
			_state = State.Loop;
			_owner._AnimationController.Play( GetSkillAnimationName() + "_loop" , WrapMode.Loop , true );
			
			if ( _startEffect != null )
			{
				EffectManager.Instance.DeleteEffect( _startEffect.GetHashCode() );
				_startEffect = null;
			}
			
			_breathEffect = EffectManager.Instance.CreateEffect( 
				_owner.GetEffectPathKey( "skill03_loop" ) , 
				"AssetBundleCacheAutoDelete" ,
				_owner.transform 
			);
			
			Vector3 pos = _breathEffect.transform.position;
			pos.y -= 0.045f;
			_breathEffect.transform.position = pos;
			_breathEffect.SetAnimationSpeed( _owner._AtkSpeed );
			
		}
	}
	
	/// <summary>
	/// Adds frame time to the breath timer until it exceeds _projLifeValue, then ends the breath.
	/// The ground projectile spawns on the first frame in which the timer exceeds 0.2. With
	/// proj_lifevalue at 0.2 or less, the loop can end before that spawn happens.
	/// </summary>
	protected void UpdateLoop()
	{
		if ( _breathTime > _projLifeValue )
		{
			EndBreath();
		}
		else
		{
			_breathTime += Time.deltaTime;
		}
		
		if ( !_atkGround && (_breathTime > _groundDelayTime) )
		{
			StartGound();
		}
	}
	
	protected void EndBreath()
	{
		_state = State.End;
		_owner._AnimationController.Play( GetSkillAnimationName() + "_end" , WrapMode.Once , true );
		
		if ( _breathEffect != null )
		{
			EffectManager.Instance.DeleteEffect( _breathEffect.GetHashCode() );
			_breathEffect = null;
		}
	}
	
	/// <summary>
	/// Builds a new state machine for each ground projectile. ProjectileReadyState goes under
	/// CommonStart, a GroundPlayState holding _projTic and _projLifeValue goes under CommonMove,
	/// and GroundFinishState goes under CommonEnd. It then creates the projectile 0.04 units below
	/// the owner with the skill03_end effect and the owner's default projectile info and buff
	/// events.
	/// </summary>
	protected void StartGound()
	{
		_atkGround = true;
		
		Proj.ProjectileInfo pInfo = GameUtil.GetDefaultProjectileInfo( _owner , _BuffEvents );

		StateMachine<Constants.ObjectState, System.Object> stateMachine = new StateMachine<Constants.ObjectState, System.Object>();
		
		stateMachine.AddState( Constants.ObjectState.CommonStart , new ProjectileReadyState() );
		
		GroundPlayState playState = new GroundPlayState();
		playState.SetActionValue( _projTic , _projLifeValue );
		stateMachine.AddState( Constants.ObjectState.CommonMove , playState );
		
		stateMachine.AddState( Constants.ObjectState.CommonEnd , new GroundFinishState() );

        Vector3 effPos = _owner.transform.position;
        effPos.y -= 0.04f;
        _groundEffect = ObjectManager.Instance.CreateProjectile(
			_owner.GetEffectPathKey( "skill03_end" ) , 
			"AssetBundleCacheAutoDelete",
			effPos , 
			pInfo , 
			stateMachine  );
	}
	
	/// <summary>
	/// Returns the owner to ActorAttackDelay once the end animation has stopped.
	/// </summary>
	protected void UpdateEnd()
	{
		if ( !_owner._AnimationController._IsPlaying )
		{
			_owner.ChangeState( Constants.ObjectState.ActorAttackDelay );
		}
	}
	
	/// <summary>
	/// Clears the timers and the ground flag so the next use starts fresh. It also deletes start or
	/// breath effects that are still alive if the skill is cut short. The ground projectile is left
	/// running on its own states.
	/// </summary>
	public override void Leave()
	{
		base.Leave();
		
		_breathTime = 0.0f;
		_groundTime = 0.0f;
		_atkGround = false;
		
		if ( _startEffect != null )
		{
			EffectManager.Instance.DeleteEffect( _startEffect.GetHashCode() );
			_startEffect = null;
		}
		
		if ( _breathEffect != null )
		{
			EffectManager.Instance.DeleteEffect( _breathEffect.GetHashCode() );
			_breathEffect = null;
		}
		
	}
	
	/// <summary>
	/// After 1.5 s, the projectile sends itself an Attack event every _projTic seconds until
	/// _projLifeValue + 1.5 s. After _projLifeValue + 3 s it switches to CommonEnd. For example,
	/// with a lifetime of 3 and a tick of 0.5, hits fire at about 1.5, 2.0, … 4.0 s, and the end
	/// comes just after 6 s.
	/// </summary>
	public class GroundPlayState : BaseProjectileState
	{
		protected float _atkTic;
		protected float _projTic;
		protected float _projLifeValue;
		protected float _runTime;
		
		public GroundPlayState( Projectile owner ) : base( owner )
		{
		}
		
		public GroundPlayState()
		{}
		
		public override void Enter()
		{
			_atkTic = 0.0f;
			_runTime = 0.0f;
		}

        /// <summary>
        /// Missing arguments fall back to a 0.1 s tick and a 5 s lifetime.
        /// </summary>
        public override void SetActionValue(params object[] args)
        {
			if ( args.Length > 0 )
			{
				_projTic = Convert.ToSingle( args[ 0 ] );
			}
			else
			{
				_projTic = 0.1f;
			}

			if ( args.Length > 1 )
			{
				_projLifeValue = Convert.ToSingle( args[ 1 ] );
			}
			else
			{
				_projLifeValue = 5.0f;
			}
        }
		
		/// <summary>
		/// Returns true when there is no projectile, no shooting owner, or the shooting owner is
		/// dead.
		/// </summary>
		protected bool CheckEnd()
		{
			if ( _owner == null )
				return true;
			
			if ( _owner._ShootingOwner == null )
				return true;
			
			if ( _owner._ShootingOwner._IsDie )
				return true;
			
			return false;
		}

		public override void Update()
		{
			base.Update();
			
			_runTime += Time.deltaTime;
			
			if ( _runTime > 1.5f && _runTime < ( _projLifeValue + 1.5f ) )
			{
				// _atkTic starts at 0, so the first frame inside the window hits at once. Later
				// hits wait for the countdown to reach 0.
				if ( _atkTic > 0.0f )
				{
					_atkTic -= Time.deltaTime;
				}
				
				if ( _atkTic <= 0.0f )
				{
					_atkTic = _projTic;
					
					_owner.OnMessage( _owner , new AnimationEvent( string.Empty , AnimationEventType.Attack, 0 ) );
				}
			}
			
			if ( _runTime > (_projLifeValue + 3.0f ) )
			{
				_owner.ChangeState( Constants.ObjectState.CommonEnd );
			}
		}

		/// <summary>
		/// On an Attack event, clones the projectile's buffs, searches for targets of those buffs,
		/// drops duplicate targets and distributes the cloned buffs to each target. The event
		/// counts as handled only when at least one target was found. Otherwise it goes on to the
		/// base state.
		/// </summary>
		public override bool OnMessage( System.Object senderObj , BaseEvent evt )
		{
			bool ret = false;
			
			switch ( evt._commonEventType )
			{
			case CommonEventType.AnimationEvent :
				{
					AnimationEvent anEvt = evt as AnimationEvent;
					if ( anEvt != null )
					{
						
						switch ( anEvt._AniEventType )
						{
						case AnimationEventType.Attack :
							{
								List< ObjectBase > hittingObjectList = new List<ObjectBase>();

								List< BuffEvent > atkBuffs = GameUtil.CloneBuffList( this._owner._Buffs );

								List< ObjectBase > objList = ObjectManager.Instance.SearchBuffsTargets( atkBuffs , null , null );
								for( int i = 0 ; i < objList.Count ; ++i )
								{
									if ( !hittingObjectList.Contains( objList[ i ] ) )
										hittingObjectList.Add( objList[ i ] );
								}

								if ( hittingObjectList != null && hittingObjectList.Count > 0 )
								{
									List< int > appliedList = new List<int>();
									for( int i = 0 ; i < hittingObjectList.Count ; ++i )
									{
										if ( !appliedList.Contains( hittingObjectList[ i ].GetHashCode() ) )
										{
											int key = hittingObjectList[ i ].GetHashCode();
											ObjectManager.Instance.DistributionBuffEvents( hittingObjectList[ i ] , atkBuffs );
										}
									}

									ret = true;
								}
							}
							break;
						}
					}
				}
				break;
			}
			
            if ( ret == true )
			{
				return true;
			}
			
			return base.OnMessage( senderObj ,evt );
		}
		
		public override void Leave()
		{
			_atkTic = 0.0f;
			_runTime = 0.0f;
		}
	}
	
	public class GroundFinishState : ProjectileFinishState
	{
		public GroundFinishState( Projectile owner ) : base( owner )
		{
		}
		
		public GroundFinishState()
		{
			
		}
		
		/// <summary>
		/// Runs the base finish entry, then sets the inherited _delayTime to 0.
		/// </summary>
		public override void Enter()
		{
			base.Enter();
			_delayTime = 0.0f;
		}
	}
}
