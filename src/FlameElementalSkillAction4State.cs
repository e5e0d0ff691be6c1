/*
 * Runs a monster's fourth skill: it throws a projectile from between its hands to a point on the
 * ground in front of it, where the projectile lands, waits, and explodes. Enter caches the two
 * hand bones. Starting the skill animation spawns an effect on the owner. When targeting finishes,
 * the owner records the target's position and turns to face it. On the animation's Attack event,
 * the code builds a three-point curved path and launches a projectile. That projectile runs its
 * own state machine: a ready state, then FlameRockThrowState, then FlameFinishState.
 * FlameRockThrowState tweens the projectile along the path, applies buffs and a ground-hit effect
 * on landing, counts down the projectile's life value, explodes, and finishes 1.5 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using OBTARIX;

/// <summary>
/// Flame Elemental 스킬액션4 상태 
/// </summary>
public class FlameElementalSkillAction4State : MonsterSkillStateBase
{
    /// <summary>
    /// Enter fills in both hand bones. The Attack event uses their midpoint as the launch point for
    /// the projectile.
    /// </summary>
    protected Transform _leftHand;
    protected Transform _rightHand;
    /// <summary>
    /// This flag is true between the MovingStart and MovingEnd animation events.
    /// </summary>
    protected bool _isLookAt;
    protected SimpleEffect _effect;
    /// <summary>
    /// This is the upper limit on the forward throw distance worked out in the Attack event.
    /// </summary>
    protected float _maxLength = 0.08f;
    /// <summary>
    /// This is a snapshot of the target's position taken in TargetDelayAfterAction. If no target
    /// existed then, it keeps its earlier value, which starts at zero.
    /// </summary>
    private Vector3 _targetPos = Vector3.zero; 
    
	public FlameElementalSkillAction4State(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override string GetSkillAnimationName()
	{
		// The animation comes from the owner's skill slot 4.
		return _owner.GetSkillAnimationName(4);
	}
    
	public override void Enter()
	{
        // The lookup runs only while the field is null, so later Enter calls on the same state
        // instance reuse the cached transform.
        if (_leftHand == null)
        {
           _leftHand = GameUtil.FindTransformByName(_owner.transform, "Bip001 L Hand");
        }
        
        if (_rightHand == null)
        {
           _rightHand = GameUtil.FindTransformByName(_owner.transform, "Bip001 R Hand");
        }
        
        base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
        base.StartSkillAnimation();
        // The effect is parented to the owner and kept in _effect so that Leave can delete it.
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("4"), "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	public override void TargetDelayAfterAction()
	{        
        if (_owner._TargetObject != null)
        {
            // The throw distance is measured to this stored point, not to where the target is when
            // the Attack event fires.
            _targetPos = _owner._TargetObject.transform.position;
            // Facing the target makes transform.forward point at it, and the throw path is built
            // along that forward direction.
            _owner.transform.LookAt(_owner._TargetObject.transform);
        }
        base.TargetDelayAfterAction();
    }

    public override void Update()
	{
		base.Update();
	}
    
	public override void Leave()
	{
        base.Leave();
        _owner._MoveController.Stop();
        
        if(_effect != null)
        {
		    // The effect is deleted by hash code with no delay. The field is then cleared, so a
		    // repeated Leave skips the deletion.
		    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0);
		    _effect = null;
        }
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
        // Events this state handles set enable and return true; all other events go to the base
        // class.
        bool enable = false;

        switch(evt._commonEventType)
		{
        case CommonEventType.AnimationEvent:
		    {
                AnimationEvent e = evt as AnimationEvent;
                switch(e._AniEventType)
                {
                    case AnimationEventType.MovingStart:
                        _isLookAt = true;
                        enable = true;
                        break;
                        
                    case AnimationEventType.MovingEnd:
                        _isLookAt = false;
                        enable = true;
                        break;
                        
				    case AnimationEventType.Attack:
				    {
                        if(_owner._TargetObject != null)
                        {
                            Vector3 handPos = (_leftHand.position + _rightHand.position)*0.5f;
                            
                            // This is the owner-to-target distance minus the horizontal
                            // owner-to-hands distance, with the hand point moved to the owner's
                            // height. For example, 0.30 − 0.02 = 0.28, which is then clamped to
                            // 0.08. Only the upper bound is clamped.
                            float distance = Vector3.Distance(_owner.transform.position, _targetPos) - Vector3.Distance(_owner.transform.position, new Vector3(handPos.x, _owner.transform.position.y, handPos.z));
                            if(distance > _maxLength)
                            {
                                distance = _maxLength;
                            }
                            
                            // The path starts at the hands. Its middle point is 40% of the
                            // distance forward at hand height, and it ends on the owner's ground
                            // plane at the full distance. With a distance of 0.08, the middle
                            // point is 0.032 forward.
                            Vector3[] path = new Vector3[3];
                            path[0] = handPos;
                            path[1] = handPos + _owner.transform.forward*distance*0.4f;
                            path[2] = new Vector3(handPos.x, _owner.transform.position.y, handPos.z) + _owner.transform.forward*distance;
                            
                            Proj.ProjectileInfo projInfo =  GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
                            
                            // Each throw gets a fresh state machine. Its states are registered
                            // under CommonStart, CommonMove and CommonEnd, which are the keys the
                            // projectile states switch between.
                            StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
                            
                            ProjectileReadyState getReadyState = new ProjectileReadyState();
                            getReadyState.SetActionValue(0.0f);
                            stateMachine.AddState(Constants.ObjectState.CommonStart, getReadyState);
                            
                            FlameRockThrowState moveState = new FlameRockThrowState();
                            // The arguments must be in the order that
                            // FlameRockThrowState.SetActionValue reads them: path, ground-hit key,
                            // explosion key, scale, attack speed, throw speed. The tween there is
                            // speed-based, so the last value is a speed, not a duration.
                            moveState.SetActionValue(path, _owner.GetEffectPathKey("4gh"), _owner.GetEffectPathKey("4b"), _owner._Scale, _owner._AtkSpeed, 0.099999994f);
                            stateMachine.AddState(Constants.ObjectState.CommonMove, moveState);
                            
                            stateMachine.AddState(Constants.ObjectState.CommonEnd, new FlameFinishState());
                            
                            Projectile projObj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("4s"), "AssetBundleCacheAutoDelete", handPos, projInfo, stateMachine, null, true);
                            // The shadow's rotation is reset, and its local y is set to 90% of the
                            // drop from the hands to the owner's base. For example, hands 0.01
                            // above the base give −0.009.
                            GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projObj.gameObject, 3f, 0f, Constants.ShadowType.Projectile);
                            shadow.transform.localRotation = Quaternion.identity;
                            Vector3 shadowLocalPos = shadow.transform.localPosition;
                            shadowLocalPos.y = (_owner.transform.position.y - handPos.y) * 0.90f;
                            shadow.transform.localPosition = shadowLocalPos;
                        }
                        
                        // The event is marked handled even when there is no target, so Attack
                        // never reaches the base class.
                        enable = true;
					}
					break;
                }
				break;
			}
		}

		if(enable)
			return true;
		
		return base.OnMessage(senderObj, evt);
	}

    /// <summary>
    /// This is the projectile's move state. It flies along the path, lands, waits out the
    /// projectile's life value, explodes, and switches to CommonEnd.
    /// </summary>
    public class FlameRockThrowState : BaseProjectileState
    {
        protected enum State
        {
            Move,
            Wait,
            Explosion,
        }
        
        protected Vector3[] _path;
        protected int _groundHitEffectPathKey;
        protected int _explosionEffectPathKey;
        protected float _scale;
        /// <summary>
        /// The default of 1 is kept unless SetActionValue receives a positive attack speed.
        /// </summary>
        protected float _atkSpeed = 1;
        protected float _throwSpeed;
        
        protected State _state;
        /// <summary>
        /// This is the time between the explosion and the switch to CommonEnd. UpdateWait resets it
        /// before each explosion.
        /// </summary>
        protected float _expDelay = 1.5f;
        protected SimpleEffect _crackEffect;
        protected SimpleEffect _explosionEffect;
        protected Transform _shadow;
        /// <summary>
        /// This is the shadow's world height at Enter. Update pins the shadow there while the
        /// projectile moves.
        /// </summary>
        protected float _shadowy;
	    
        public FlameRockThrowState(){ }
        
	    public FlameRockThrowState(Projectile owner) : base(owner)
	    {
	    }
	    
	    /// <summary>
	    /// The arguments are positional, and at least six are read. Each field is set only if its
	    /// argument has the expected boxed type; otherwise it keeps its current value.
	    /// </summary>
	    public override void SetActionValue(params object [] args)
	    {
	        if(args[0] is Vector3[])
	        _path = (Vector3[])args[0];
	        
            if(args[1] is int)
	        _groundHitEffectPathKey = (int)args[1];

            if(args[2] is int)
	        _explosionEffectPathKey = (int)args[2];
	        
            if(args[3] is float)
	        _scale = (float)args[3];
	        
            if(args[4] is float && (float)args[4] > 0f)
	        _atkSpeed = (float)args[4];
	        
            if(args[5] is float)
	        _throwSpeed = (float)args[5];
	    }

	    public override void Enter()
	    {
	        base.Enter();
	        
            _shadow = GameUtil.FindTransformByName(_owner.transform, "Shadow");
            if(_shadow != null)
            {
                _shadowy = _shadow.position.y;
            }
            
            Animation stoneAnimation = _owner._ModelObject.GetComponentInChildren<Animation>();
            if(stoneAnimation != null)
            {
                // The model's default clip is rewound to the start and played at normal speed.
                stoneAnimation[stoneAnimation.clip.name].time = 0;
                stoneAnimation[stoneAnimation.clip.name].speed = 1f;
                stoneAnimation.Play();
            }

            _state = State.Move;
            
            // The life value is reused as the waiting time after landing. UpdateWait counts it
            // down by deltaTime, and a value that isn't positive becomes 10.
            if(_owner._LifeValue <= 0)
            {
                _owner._LifeValue = 10;
            }

            // The tween follows _path as a curve, and SpeedBased makes _throwSpeed a speed rather
            // than a duration. While it runs, _state stays Move, which Update does not handle, so
            // only the shadow is adjusted.
            HOTween.To( _owner.transform, _throwSpeed, 
                            new TweenParms()
                            .Prop("position", new Holoville.HOTween.Plugins.PlugVector3Path(_path, false, PathType.Curve))
                            .SpeedBased()
                            .OnComplete(() => 
                            {
                                // At the moment of landing, a clone of the projectile's buff list
                                // is handed to the object manager for distribution.
                                List<BuffEvent> cloneBuffEvents = GameUtil.CloneBuffList(_owner._Buffs);
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneBuffEvents);
                                
                                if(stoneAnimation != null)
                                {
                                    // Setting the speed to zero freezes the model on its current
                                    // frame while it sits on the ground.
                                    stoneAnimation[stoneAnimation.clip.name].speed = 0f;
                                }
                                
                                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(456805, 1.0f, false);
                                
                                _crackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_groundHitEffectPathKey, "AssetBundleCacheAutoDelete", _owner.transform.position, _owner.transform.rotation);
                                // The crack effect spawns at the landing point and follows the
                                // same scale and attack speed as the explosion.
                                _crackEffect._RootObject.transform.localScale = Vector3.one*_scale;
                                _crackEffect.SetAnimationSpeed(_atkSpeed);
                                _state = State.Wait;
                            }));
	    }
	    
        public override void Update()
        {
            if(_shadow != null)
            {
                // Only y is overwritten, so the shadow follows the projectile horizontally but
                // stays at its starting height.
                _shadow.position = new Vector3(_shadow.position.x, _shadowy, _shadow.position.z);
            }
            
            switch (_state)
            {
                case State.Wait:
                    UpdateWait();
                    break;

                case State.Explosion:
                    UpdateExplosion();
                    break;
            }
        }
        
        protected void UpdateWait()
        {
			// For example, a life value of 10 makes the explosion happen about 10 seconds after
			// landing.
			_owner._LifeValue -= Time.deltaTime;
		    if (_owner._LifeValue <= 0)
		    {
                // The model is hidden and the state moves to Explosion before Explosion() runs.
                // Because the state leaves Wait, the explosion effect is created only once.
                _owner._ModelObject.SetActive(false);
                _state = State.Explosion;
                _expDelay = 1.5f;
                Explosion();
		    }
        }
        
        protected void UpdateExplosion()
        {
			_expDelay -= Time.deltaTime;
		    if (_expDelay <= 0)
		    {
		        // This is reached _expDelay seconds after the explosion, which is 1.5 seconds as
		        // reset in UpdateWait.
		        _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
		    }
        }
        
        protected void Explosion()
        {
            _explosionEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_explosionEffectPathKey, "AssetBundleCacheAutoDelete", _owner.transform.position, _owner.transform.rotation);
            
            _explosionEffect._RootObject.transform.localScale = Vector3.one*_scale;
            _explosionEffect.SetAnimationSpeed(_atkSpeed);
        }

	    public override void Leave()
	    {
		    // Both effects are deleted and cleared whichever state the projectile leaves from, so
		    // an early exit also removes the crack effect.
		    base.Leave();
            
		    if(_crackEffect != null)
		    {
		        SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_crackEffect.GetHashCode(), 0);
		        _crackEffect = null;
		    }
		    
		    if(_explosionEffect != null)
		    {
		        SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_explosionEffect.GetHashCode(), 0);
		        _explosionEffect = null;
		    }
	    }
    }

    public class FlameFinishState : ProjectileFinishState
    {
	    public FlameFinishState(){}
	    public FlameFinishState(Projectile owner) : base(owner)
	    {
	    }
        
	    public override void Enter()
	    {
		    base.Enter();

            // This is assigned after base.Enter, so the finish delay is 1.5 seconds whatever the
            // base state sets.
            _delayTime = 1.5f;
	    }
    }
}
