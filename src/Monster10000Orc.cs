/*
 * Skill states for the Gagoyle monster. Each skill state picks its animation by number through the
 * owner, creates effects once the animation starts, and deletes them on Leave. Skills 1 and 4
 * spawn twist projectiles on the animation's Attack event. Each projectile gets its own state
 * machine of ready, twist move and finish states; the move state tweens along a two-point path,
 * hands out buffs every 0.03 s until a distribution returns an object, and ends after the tween
 * completes. The remaining classes are thin subclasses of shared monster states, and the stun
 * state places its effect above the owner's head.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Hospital;
using OBTARIX;

/// <summary>
/// Skill 1 state: shows a casting effect while the skill animation plays and fires one tornado
/// projectile when the animation raises its attack event.
/// </summary>
public class GagoyleSkillActionState : MonsterSkillStateBase
{
	/// <summary>
	/// Set in StartSkillAnimation. Leave deletes it by hash code and then clears the field, so a
	/// Leave without an effect does nothing.
	/// </summary>
	protected SimpleEffect _castingEffect = null;
	
	public GagoyleSkillActionState(MonsterRootBase owner) : base(owner) {}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		_castingEffect =
			SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_owner.GetEffectPathKey("atk01_casting"), "AssetBundleCacheAutoDelete", _owner.transform
			);
	}
	
	public override void Leave()
	{
		base.Leave();
		if(_castingEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(
				_castingEffect.GetHashCode()
			);			
			_castingEffect = null;
		}
	}
	
	/// <summary>
	/// Only an Attack animation event is consumed here. Every other event, including other
	/// animation event types, falls through to base.OnMessage, and a handled event returns true
	/// without reaching the base.
	/// </summary>
	public override bool OnMessage (object senderObj, BaseEvent evt)
    {
        bool result = false;
        switch (evt._commonEventType)
        {
        case CommonEventType.AnimationEvent:
            AnimationEvent e = evt as AnimationEvent;
            switch (e._AniEventType)
            {
                case AnimationEventType.Attack:
                {
                    Proj.ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, this._BuffEvents);
					Vector3[] path = new Vector3[2];
					// The path starts 0.01 units along info._MoveDirection and ends 0.11 units
					// further along the owner's forward. With the owner at the origin, facing +z
					// and moving +z, path[0] = (0,0,0.01) and path[1] = (0,0,0.12).
					path[0] = _owner.transform.position + info._MoveDirection * 0.01f;
					path[1] = path[0] + _owner.transform.forward * 0.11f;
					
					// The monster's skill-1 code is used as the row key for the projectile speed,
					// and proj_spd is scaled by 0.01, so a proj_spd of 50 gives 0.5. The casts
					// unbox, so the stored values must be exactly an int and a float.
					int damagePathKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill1_code");
					float moveSpeed = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(damagePathKey, "proj_spd") * 0.01f;
					
					// Each projectile gets a new state machine and new states, because the move
					// state keeps per-projectile path, speed and timers.
					StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
					ProjectileReadyState readyState = new ProjectileReadyState();
					readyState.SetActionValue(new object[] {0.0f});
					TwistMoveState moveState = new TwistMoveState();
					// The order here must match TwistMoveState.SetActionValue: path, explosion
					// effect key, scale, speed.
					moveState.SetActionValue(new object[] {path, _owner.GetEffectPathKey("atk04_boom"), _owner._Scale, moveSpeed});
					stateMachine.AddState(Constants.ObjectState.CommonStart, readyState);
					stateMachine.AddState(Constants.ObjectState.CommonMove, moveState);
					stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());
					
                    // The projectile is spawned at path[0], the same point where the twist tween
                    // starts.
                    SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("atk01_twist"),
					                                                                 "AssetBundleCacheAutoDelete",
					                                                                 path[0],
					                                                                 info,
					                                                                 stateMachine);
                    result = true;
                    break;
				}
            }
            break;
        }
        
        if (result == true)
            return true;
        else
            return base.OnMessage(senderObj, evt);
    }
	
	/// <summary>
	/// Moves a projectile along _path with a speed-based HOTween tween while distributing the
	/// projectile's buffs on a fixed tick, then switches it to CommonEnd once the tween has
	/// finished.
	/// </summary>
	public class TwistMoveState : BaseProjectileState
	{
		protected Vector3[] _path;
		protected int _explosionEffectPathKey;
		protected float _scale;
		protected float _moveSpeed;
		/// <summary>
		/// _Delay is the number of seconds between buff distributions. _attackDelay starts at 0, so
		/// the first Update distributes at once.
		/// </summary>
		protected float _Delay = 0.03f;
		private bool _checkDestroy = false;
		
		protected float _attackDelay = 0.0f;
		private bool _attackable = true;
		protected Animation _animation;

		public TwistMoveState(){}
		public TwistMoveState(Projectile owner)
			: base(owner) {}
		
		/// <summary>
		/// Each slot is assigned only when it has the expected type; a mistyped slot leaves the
		/// field at its default. Fewer than four arguments throws IndexOutOfRangeException.
		/// </summary>
		public override void SetActionValue (params object[] args)
		{
			if(args[0] is Vector3[])
				_path = (Vector3[])args[0];
			if(args[1] is int)
				_explosionEffectPathKey = (int)args[1];
			if(args[2] is float)
				_scale = (float)args[2];
			if(args[3] is float)
				_moveSpeed = (float)args[3];
		}
		
		public override void Enter()
		{
			base.Enter();
			// The tween starts only when the projectile's first child is found, so the projectile
			// needs at least one child transform.
			Transform child = _owner.transform.GetChild(0);
			if(child != null)
			{
				// SpeedBased makes _moveSpeed a rate in units per second rather than a duration,
				// so the 0.11-unit path at 0.5 takes 0.22 s. OnComplete only raises a flag, and
				// the state change happens later in Update.
				HOTween.To(_owner.transform,
					_moveSpeed,
					new TweenParms().Prop("position", new PlugVector3Path(_path, false, PathType.Linear))
					.SpeedBased()
					.OnComplete(()=>
					{
						_checkDestroy = true;
					})
				);
			}
		}
		
		public override void Update ()
		{
			if(_checkDestroy)
			{
				// && binds tighter than ||, so this reads as (animation set and not playing) or
				// animation null.
				if(_animation != null && _animation.isPlaying == false || _animation == null)
				{
					_owner.ChangeState(Constants.ObjectState.CommonEnd, true);
					// Clearing the flag makes CommonEnd be requested only once.
					_checkDestroy = false;
				}
			}
			else
			{				
				// After any distribution has returned an object, no more ticks run, so one
				// projectile hands out its buffs to at most one non-empty batch.
				if(_attackable == false)
					return;
				
				_attackDelay -= Time.deltaTime;
				
				if(_attackDelay <= 0)
				{
					// The countdown is reset rather than accumulated, so at most one distribution
					// runs per frame even after a long frame.
					_attackDelay = _Delay;
					Attack();
				}
			}
		}
		
		private void Attack()
		{
			List<BuffEvent> cloneBuffList = GameUtil.CloneBuffList(_owner._Buffs);
			List<ObjectBase> containObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneBuffList);
			// Any non-empty result stops further distribution through _attackable.
			if(containObjects.Count > 0)
				_attackable = false;
		}
	}
}
	


/// <summary>
/// Skill 2 state: plays skill animation 2 with two effects and super armor. Leave turns super armor
/// off, stops the navigation agent and deletes both effects.
/// </summary>
public class GagoyleSkillAction2State : MonsterSkillStateBase
{
	protected SimpleEffect _atkEffect1 = null;
	protected SimpleEffect _atkEffect2 = null;
	
	public GagoyleSkillAction2State(MonsterRootBase owner) : base(owner) {}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		_atkEffect1 =
			SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_owner.GetEffectPathKey("atk02_1"), "AssetBundleCacheAutoDelete", _owner.transform
			);
		
		_atkEffect2 =
			SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_owner.GetEffectPathKey("atk02_2"), "AssetBundleCacheAutoDelete", _owner.transform
			);
		// Super armor is switched on only once the animation starts. Leave switches it off in
		// every case, even when the state is left before StartSkillAnimation ran.
		_owner.SetSuperArmor(true);
	}
	
	public override void Leave()
	{
		base.Leave();
		_owner.SetSuperArmor(false);
		_owner._NavAgentController.Stop();
		
		if(_atkEffect1 != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(
				_atkEffect1.GetHashCode()
			);			
			_atkEffect1 = null;
		}
		
		if(_atkEffect2 != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(
				_atkEffect2.GetHashCode()
			);			
			_atkEffect2 = null;
		}
	}
}

/// <summary>
/// Skill 3 state: plays skill animation 3 with one effect, and stops the navigation agent on Leave.
/// </summary>
public class GagoyleSkillAction3State : MonsterSkillStateBase
{
	protected SimpleEffect _atkEffect = null;
	
	public GagoyleSkillAction3State(MonsterRootBase owner) : base(owner) {}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		_atkEffect =
			SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_owner.GetEffectPathKey("atk03"), "AssetBundleCacheAutoDelete", _owner.transform
			);
	}
	
	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.Stop();
		
		if(_atkEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(
				_atkEffect.GetHashCode()
			);			
			_atkEffect = null;
		}
	}
}

/// <summary>
/// Skill 4 state: uses the same casting effect as skill 1, but its Attack event fires three twist
/// projectiles in a fan instead of one.
/// </summary>
public class GagoyleSkillAction4State : MonsterSkillStateBase
{
	protected SimpleEffect _castingEffect = null;
	
	public GagoyleSkillAction4State(MonsterRootBase owner) : base(owner) {}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		_castingEffect =
			SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_owner.GetEffectPathKey("atk01_casting"), "AssetBundleCacheAutoDelete", _owner.transform
			);
	}
	
	public override void Leave()
	{
		base.Leave();
		if(_castingEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(
				_castingEffect.GetHashCode()
			);			
			_castingEffect = null;
		}
	}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
    {
        bool result = false;
        switch (evt._commonEventType)
        {
        case CommonEventType.AnimationEvent:
            AnimationEvent e = evt as AnimationEvent;
            switch (e._AniEventType)
            {
                case AnimationEventType.Attack:
				{
					// The projectiles go straight (i = 0), to the left (i = 1) and to the right (i
					// = 2). With the owner at the origin facing +z and right = +x, i = 1 runs from
					// (-0.01,0,0.01) to (-0.11,0,0.12), and i = 2 mirrors it from (0.01,0,0.01) to
					// (0.11,0,0.12).
					for (int i = 0; i < 3; i++)
					{
						Proj.ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, this._BuffEvents);
						Vector3[] path = new Vector3[2];
						path[0] = _owner.transform.position + info._MoveDirection * 0.01f;
						if (i == 0)
						{
							path[0] = _owner.transform.position + info._MoveDirection * 0.01f;
							path[1] = path[0] + _owner.transform.forward * 0.11f;
						}
						else if (i == 1)
						{
							Vector3 right = _owner.transform.right;
							path[0] = _owner.transform.position + info._MoveDirection * 0.01f + right * -0.01f;
							path[1] = path[0] + _owner.transform.forward * 0.11f + right * -0.1f;
						}
						else
						{
							Vector3 right = _owner.transform.right;
							path[0] = _owner.transform.position + info._MoveDirection * 0.01f + right * 0.01f;
							path[1] = path[0] + _owner.transform.forward * 0.11f + right * 0.1f;
						}
						
						// Speed is read from the skill-1 row, not skill 4, and the lookup repeats
						// each pass with the same result, so all three projectiles share skill 1's
						// speed.
						int damagePathKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill1_code");
						float moveSpeed = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(damagePathKey, "proj_spd") * 0.01f;
						
						StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
						ProjectileReadyState readyState = new ProjectileReadyState();
						readyState.SetActionValue(new object[] {0.0f});
						TwistMoveState moveState = new TwistMoveState();
						// A new path array is made on each pass, because every move state keeps
						// its own path reference.
						moveState.SetActionValue(new object[] {path, _owner.GetEffectPathKey("atk04_boom"), _owner._Scale, moveSpeed});
						stateMachine.AddState(Constants.ObjectState.CommonStart, readyState);
						stateMachine.AddState(Constants.ObjectState.CommonMove, moveState);
						stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());
						
						SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("atk01_twist"),
					                                                                 "AssetBundleCacheAutoDelete",
					                                                                 path[0],
					                                                                 info,
					                                                                 stateMachine);
					}
					
					
                    result = true;
                    break;
				}
            }
            break;
        }
        
        if (result == true)
            return true;
        else
            return base.OnMessage(senderObj, evt);
    }
	
	/// <summary>
	/// Same logic as GagoyleSkillActionState.TwistMoveState but a separate nested type, so a change
	/// to one does not reach the other.
	/// </summary>
	public class TwistMoveState : BaseProjectileState
	{
		protected Vector3[] _path;
		protected int _explosionEffectPathKey;
		protected float _scale;
		protected float _moveSpeed;
		protected float _Delay = 0.03f;
		private bool _checkDestroy = false;
		
		protected float _attackDelay = 0.0f;
		private bool _attackable = true;
		protected Animation _animation;

		public TwistMoveState(){}
		public TwistMoveState(Projectile owner)
			: base(owner) {}
		
		public override void SetActionValue (params object[] args)
		{
			if(args[0] is Vector3[])
				_path = (Vector3[])args[0];
			if(args[1] is int)
				_explosionEffectPathKey = (int)args[1];
			if(args[2] is float)
				_scale = (float)args[2];
			if(args[3] is float)
				_moveSpeed = (float)args[3];
		}
		
		public override void Enter()
		{
			base.Enter();
			Transform child = _owner.transform.GetChild(0);
			if(child != null)
			{
				HOTween.To(_owner.transform,
					_moveSpeed,
					new TweenParms().Prop("position", new PlugVector3Path(_path, false, PathType.Linear))
					.SpeedBased()
					.OnComplete(()=>
					{
						_checkDestroy = true;
					})
				);
			}
		}
		
		public override void Update ()
		{
			if(_checkDestroy)
			{
				if(_animation != null && _animation.isPlaying == false || _animation == null)
				{
					_owner.ChangeState(Constants.ObjectState.CommonEnd, true);
					_checkDestroy = false;
				}
			}
			else
			{				
				if(_attackable == false)
					return;
				
				_attackDelay -= Time.deltaTime;
				
				if(_attackDelay <= 0)
				{
					_attackDelay = _Delay;
					Attack();
				}
			}
		}
		
		private void Attack()
		{
			List<BuffEvent> cloneBuffList = GameUtil.CloneBuffList(_owner._Buffs);
			List<ObjectBase> containObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneBuffList);
			if(containObjects.Count > 0)
				_attackable = false;
		}
	}
}

/// <summary>
/// This class and the states below it add nothing to their base classes besides the constructor,
/// except the stun state.
/// </summary>
public class GagoyleSkillAction0State : MonsterSkillAction5Base
{
	public GagoyleSkillAction0State(MonsterRootBase owner) : base(owner) {}
}

public class GagoyleAttackDelayState : MonsterAttackDelayState
{
	public GagoyleAttackDelayState(MonsterRootBase owner) : base(owner) {}	
}

public class GagoyleReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public GagoyleReturnToSpawnPosState(MonsterRootBase owner) : base(owner) {}
}

public class GagoyleDamagedState : MonsterDamagedState
{
	public GagoyleDamagedState(MonsterRootBase owner) : base(owner) {}
}

public class GagoyleKnockBackState : MonsterKnockBackState
{
	public GagoyleKnockBackState(MonsterRootBase owner) : base(owner) {}
}

public class GagoyleStunState : MonsterStunState
{
	public GagoyleStunState(MonsterRootBase owner) : base(owner) {}
	
	protected override void SetAbnormalEffect()
	{
		_abnormalEffect =
			SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect),
		                                                             "AssetBundleCacheAutoDelete",
		                                                             _owner.transform);
		// The effect is raised by the owner's _Height plus 0.011. For an ObdeniaGagoyle at scale
		// 1, _Height is 0.018, so the effect sits 0.029 above its spawn point.
		_abnormalEffect.transform.position += new Vector3(0, _owner._Height + 0.011f, 0);
		// The effect is scaled to 1.5 whatever the owner's own scale is.
		_abnormalEffect.transform.localScale = Vector3.one * 1.5f;
	}
}

public class GagoyleDieState : MonsterDieState
{
	public GagoyleDieState(MonsterRootBase owner) : base(owner) {}
}
