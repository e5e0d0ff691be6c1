/*
 * Holds the volcano trap's states and the states of the stone projectiles it spawns. The global
 * state forces CommonEnd once the stage is complete. The start state idles until a target is
 * found, and the delay state counts down before the attack. The attack state plays the shot, and
 * on its Attack animation event applies body buffs and spawns a projectile. That projectile runs
 * its own small state machine: an indicator for the skill 2 delay, then a falling stone that sends
 * itself an Attack event every 0.2 seconds until its life value runs out.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;


public class VolcanoBaseState : State<object>
{
	/// <summary>
	/// Null when the owner is not a Volcano_Region006, because the cast uses "as".
	/// </summary>
	protected Volcano_Region006 _owner;
	
	public VolcanoBaseState(ObjectBase owner)
	{
		_owner = owner as Volcano_Region006;
	}
}

public class VolcanoGlobalState : VolcanoBaseState
{
	public VolcanoGlobalState(ObjectBase owner)
		:base(owner)
	{
	}

	public override void Update()
	{
		// The CurrentKey check stops CommonEnd from being entered again on every frame.
		if (_owner.IsStageComplete() && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
		{
			_owner.ChangeState(Constants.ObjectState.CommonEnd);
		}
	}
}

public class VolcanoStartState : VolcanoBaseState
{
	public VolcanoStartState(ObjectBase owner)
		:base(owner)
	{
	}

	public override void Enter()
	{
		_owner._AnimationController.Play("idle", WrapMode.Loop, false);
	}
	
	/// <summary>
	/// Checks SettingTarget every frame and moves to the attack delay as soon as it succeeds.
	/// </summary>
	public override void Update()
	{
		if( _owner.SettingTarget() )
		{
			_owner.ChangeState(Constants.ObjectState.CommonAttackDelay, true);
		}
	}
}


public class VolcanoBeforeAttackState : VolcanoBaseState
{
	protected float		_remainTime;
	/// <summary>
	/// -1 means the delay has not been read yet; Enter loads it from the data table once.
	/// </summary>
	protected float		_attackDelay =-1f;
	
	public VolcanoBeforeAttackState(ObjectBase owner)
		:base(owner)
	{
	}
	
	public override void SetActionValue(params object[] args)
	{
		// Expects at least one argument. A first value that is not a float leaves _remainTime
		// unchanged.
		if( args[0] is float ) _remainTime = (float)args[0];
	}

	public override void Enter()
	{
		_owner._AnimationController.Play("atk_ready", WrapMode.Loop, false);

		if( _attackDelay < 0f ) _attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code"), "delay");
		// A resumed positive time wins over the full delay. After firing, _remainTime is zero or
		// less, so the next Enter reloads the full delay.
		if( _remainTime <= 0f ) _remainTime = _attackDelay;
	}
	
	public override void Update()
	{
		_remainTime -= Time.deltaTime;
		if( _remainTime <= 0f ) _owner.ChangeState(Constants.ObjectState.CommonAttack, true);
	}
}

public class VolcanoAttackState : VolcanoBaseState
{
	protected List<BuffEvent> _bodyBuffEvents;
	protected List<BuffEvent> _stoneBuffEvents;
	protected SimpleEffect _effect;
	protected float _remainTime;
	protected float _effectTime;

	public VolcanoAttackState(ObjectBase owner)
		:base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		if (args[0] is float) _remainTime = (float)args[0];
	}
	
	public override void Enter()
	{
		_owner.PreAttack();

		// Both buff lists load once per state instance and are reused on later attacks.
		if( _bodyBuffEvents == null )
		{
			_bodyBuffEvents = GameUtil.GetBuffs( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code"), _owner);
		}

		if( _stoneBuffEvents == null )
		{
			_stoneBuffEvents = GameUtil.GetBuffs( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill2_code"), _owner);
		}

		_owner._AnimationController.Play("atk_shoot", WrapMode.Once, false);
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("shoot"), "AssetBundleCacheAutoDelete", _owner.transform, null);
		// On a resumed attack, the clip is skipped forward so only the remaining time is left. For
		// example, a 1.5 second clip with 0.4 remaining starts at 1.1.
		if(_remainTime > 0) _owner._AnimationController.SetCureentClipTime(_owner._AnimationController._CurClip.length - _remainTime);
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(457200, 1f);
		// The shot effect is deleted 0.5 seconds after Enter, or earlier in Leave.
		_effectTime = 0.5f;
	}
	
	public override void Update()
	{
		if (_effect != null)
		{
			_effectTime -= Time.deltaTime;
			if (_effectTime <= 0.0f)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
				_effect = null;
			}
		}
		// The end of the shot animation moves the trap to CommonIdle.
		if (!_owner._AnimationController._IsPlaying)
		{
			_owner.ChangeState(Constants.ObjectState.CommonIdle, true);
		}
	}

	public override void Leave()
	{
		// Resetting the time means later entries play the clip from the start.
		_remainTime = 0;
		_owner._AnimationController.Stop();
		if (_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}

	public override bool OnMessage(object sender, BaseEvent evt)
	{
		bool isMessage = false;

		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				var e = evt as AnimationEvent;
				switch(e._AniEventType)
				{
					case AnimationEventType.Attack:
					{
						// The cached list is cloned so each hit's buffs can be changed without
						// touching the cache.
						List<BuffEvent> buffs = GameUtil.CloneBuffList( _bodyBuffEvents );
						_owner.SetSendBuffEvents( buffs );
						List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
						// The trap mission message fires only in a Field scene when the hero's
						// root is among the buffed targets.
						if (targets.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field && targets.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot))
						{
							SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage( FieldMissionType.Trap );
						}

						// A stone is spawned only for a living target, and its position is
						// captured now, so the stone lands where the target stood when the event
						// fired.
						if (_owner._TargetObject != null && !_owner._TargetObject._IsDie)
						{
							Vector3 position = _owner._TargetObject.transform.position;
							int indicatorPathKey = _owner.GetEffectPathKey("indicator");
							int fallingPathKey = _owner.GetEffectPathKey("falling");
							var info = GameUtil.GetDefaultEffectProjectileInfo(_owner, _stoneBuffEvents);
							// Each projectile gets its own machine: CommonStart delay, then
							// CommonMove falling, then CommonEnd finish.
							var factory = new StateMachine<Constants.ObjectState, object>();
							factory.SetGlobalState(new EffectProjectileGlobalState());
							factory.AddState(Constants.ObjectState.CommonStart, new VolcanoDelayState(position, indicatorPathKey, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill2_code"), "delay")));
							factory.AddState(Constants.ObjectState.CommonMove, new VolcanoFallingState(position, fallingPathKey));
							factory.AddState(Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());

							// The projectile is created at the trap, then reparented under
							// ObjectManager and moved to the captured target position.
							var projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, _owner.transform.position, info, factory, _owner.transform, true);
							projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
							projectile.transform.position = position;
						}

						isMessage = true;
					}
					break;
				}
			}
			break;
		}
		if (isMessage) return isMessage;
		
		
		return base.OnMessage(sender, evt);
	}

	/// <summary>
	/// Shows the indicator effect for _delay seconds and then moves the projectile to CommonMove.
	/// The projectile-only constructor leaves the delay at zero, so the move happens on the first
	/// Update.
	/// </summary>
	public class VolcanoDelayState : BaseProjectileState
	{
		protected Vector3	_targetPosition;
		protected int		_pathKey;
		protected float		_delay;
		protected SimpleEffect _effect;

		public VolcanoDelayState(Vector3 targetPosition, int pathKey, float delay)
		{
			_targetPosition = targetPosition;
			_pathKey = pathKey;
			_delay = delay;
		}
		
		public VolcanoDelayState(Projectile owner)
			:base(owner)
		{
		}

		public override void Enter()
		{
			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pathKey, "AssetBundleCacheAutoDelete", _owner.transform, null);
		}
		
		public override void Update()
		{
			_delay -= Time.deltaTime;
			
			if( _delay <= 0f )
			{
				_owner.ChangeState(Constants.ObjectState.CommonMove);
			}
		}

		public override void Leave()
		{
			if (_effect != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
				_effect = null;
			}
		}
	}

	public class VolcanoFallingState : BaseProjectileState
	{
		protected enum State
		{
			Falling,
			Wait
		}

		protected Vector3	_targetPosition;
		protected int		_pathKey;
		protected SimpleEffect _effect;
		protected Animation	_stoneAnimation;
		protected NavMeshObstacle _stoneObstacle;
		protected State		_state;
		/// <summary>
		/// Time between repeated hits while the stone rests, restored after each hit.
		/// </summary>
		private float		_attackDelay = 0.2f;

		public VolcanoFallingState(Vector3 targetPosition, int pathKey)
		{
			_targetPosition = targetPosition;
			_pathKey = pathKey;
		}

		public VolcanoFallingState(Projectile owner)
			:base(owner)
		{
		}
		
		/// <summary>
		/// The falling animation and obstacle are set up only if the effect carries an Animation.
		/// </summary>
		public override void Enter()
		{
			_state = State.Falling;
			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pathKey, "AssetBundleCacheAutoDelete", _owner.transform, null);
			_effect.SetOwner(_owner);
			
			_stoneAnimation = _effect.GetComponent<Animation>();
			if( _stoneAnimation != null )
			{
				_stoneAnimation["trap_volcano_01_rock_falling"].wrapMode = WrapMode.Once;
				_stoneAnimation.Play("trap_volcano_01_rock_falling");
				
				_stoneObstacle = _stoneAnimation.gameObject.GetComponent<NavMeshObstacle>();
				if( _stoneObstacle == null )
				{
					_stoneObstacle = _stoneAnimation.gameObject.AddComponent<NavMeshObstacle>();
				}
				_stoneObstacle.radius = 0.006f;
				_stoneObstacle.height = 0.005f;
				_stoneObstacle.carving = false;
				
				// The obstacle stays off while the stone falls and is turned on by UpdateFalling
				// when it lands.
				_stoneObstacle.enabled = false;
			}
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(457201, 1f);
		}
		
		public override void Update()
		{
			switch( _state )
			{
				case State.Falling:
					UpdateFalling();
					break;
					
				case State.Wait:
					UpdateWait();
					break;
			}
		}
		
		protected void UpdateFalling()
		{
			// The stone counts as landed when the falling clip stops, or at once if there is no
			// animation.
			if( _stoneAnimation == null || !_stoneAnimation.isPlaying )
			{
				_state = State.Wait;
				
				if( _stoneAnimation != null )
				{
					_stoneAnimation["trap_volcano_01_rock_idle"].wrapMode = WrapMode.Loop;
					_stoneAnimation.Play("trap_volcano_01_rock_idle");
				}
				if( _stoneObstacle != null )
				{
					_stoneObstacle.enabled = true;
				}
			}
		}
		
		/// <summary>
		/// _LifeValue is spent as seconds only after landing. For example, a life of 1.0 gives hits
		/// at about 0.2, 0.4, 0.6 and 0.8 seconds before CommonEnd, depending on frame timing.
		/// </summary>
		protected void UpdateWait()
		{
			_owner._LifeValue -= Time.deltaTime;
			if( _owner._LifeValue > 0f )
			{
				_attackDelay -= Time.deltaTime;
				if( _attackDelay <= 0f )
				{
					// The stone sends the Attack event to its own projectile, which handles the
					// buffs.
					_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack));
					_attackDelay = 0.2f;
				}
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
			}
		}

		/// <summary>
		/// Removes the falling effect when the projectile leaves this state.
		/// </summary>
		public override void Leave()
		{
			if (_effect != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
				_effect = null;
			}
		}
	}
}
