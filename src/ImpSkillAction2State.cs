/*
 * Runs the Imp's second skill in stages. A charge effect plays on the owner, and a 'circle'
 * animation event drops a cast circle just ahead of the owner. The Attack event then fires a
 * projectile driven by its own three-state machine. The nested start state flies the projectile
 * forward until it has covered the flat distance to that cast circle, then hides its model and
 * hands over to the move state. The move state reappears just behind the target position and
 * facing captured in TargetDelayAfterAction, waits 0.4 s, then flies along that captured facing.
 */
using UnityEngine;
using Proj;

public class ImpSkillAction2State : MonsterSkillStateBase
{
	protected bool _isLookAt = true;
	/// <summary>
	/// Charge effect created in StartSkillAnimation and parented to the owner; deleted at the
	/// Attack event or on Leave.
	/// </summary>
	protected SimpleEffect _effect;
	/// <summary>
	/// Cast circle created by the 'circle' spawn event; only ClearEffect deletes it, so it stays
	/// visible after the Attack event until Leave.
	/// </summary>
	protected SimpleEffect _castCircle;
	/// <summary>
	/// Target position and forward captured in TargetDelayAfterAction; if there was no target then,
	/// they keep their previous values (zero at first).
	/// </summary>
	private Vector3 _targetPos = Vector3.zero;
	private Vector3 _targetDir = Vector3.zero;
	/// <summary>
	/// Point where the cast circle was spawned; the Attack event measures the projectile's first
	/// flight leg to it.
	/// </summary>
	protected Vector3 _disappearPosition;
	
	public ImpSkillAction2State(MonsterRootBase owner) : base(owner)
	{
	}
	
	/// <summary>
	/// Uses skill animation slot 2 on the owner; ObdeniaImp maps this slot to 'atk2'.
	/// </summary>
	public override string 		GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}
	
	public override void 		Enter()
	{
		base.Enter ();
	}
	
	public override void		StartSkillAnimation()
	{
		base.StartSkillAnimation ();
		
		// Charge effect is parented to the owner transform, so it follows the owner until cleared.
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2"), 
		                                                                       "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	public override void 		TargetDelayAfterAction()
	{
		// The snapshot is taken here, not at the Attack event, so the projectile's second leg uses
		// this pose even if the target moves afterwards.
		if(_owner._TargetObject != null)
		{
			_targetPos = _owner._TargetObject.transform.position;
			_targetDir = _owner._TargetObject.transform.forward;
			
			// 캐릭터를 대상으로 회전
			_owner.transform.LookAt(_owner._TargetObject.transform);
		}
		base.TargetDelayAfterAction();
	}
	
	
	public override void 		Update()
	{
		base.Update ();
	}
	
	public override void 		Leave()
	{
		base.Leave ();
		
		// Stop movement and delete both effects, so nothing lingers whether the state is left
		// before or after the Attack event.
		_owner._MoveController.Stop();
		ClearEffect ();
	}
	
	protected void 				ClearDefaultEffect()
	{
		if(_effect != null)
		{
			// Effects are deleted by hash code in EffectManager; nulling the field makes repeated
			// calls do nothing.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}
	
	/// <summary>
	/// Called from Leave; the Attack event only clears the charge effect, so the cast circle
	/// survives until the state ends.
	/// </summary>
	protected void				ClearEffect()
	{
		ClearDefaultEffect();
		
		if(_castCircle != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_castCircle.GetHashCode());
			_castCircle = null;
		}
	}
	
	public override bool 		OnMessage(object senderObj, BaseEvent evt)
	{
		// True means this state consumed the event and the base handler is skipped.
		bool result = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			
			AnimationEvent animationEvent = (AnimationEvent)evt;
			
			switch(animationEvent._AniEventType)
			{
			case AnimationEventType.Attack:
			{
				// The charge effect ends at release, whether or not a target exists.
				ClearDefaultEffect();
				
				// Without a target no projectile is fired, but the event is still marked handled,
				// so the base handler does not process it.
				if(_owner._TargetObject == null)
				{
					result = true;
					break;
				}
				//////////////////////////////////////////////////////////////////////
				float life = 0.004f;
				float height = 1.2f * _owner._Height;
				// Projectile stats come from the owner and the buff events; only the hit effect
				// key and the lifetime are adjusted here.
				ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
				projInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("2h");
				projInfo._LifeValue -= life;
				
				//////////////////////////////////////////////////////////////////////// move Projectile
				Vector3 projPosition = _owner.transform.position + projInfo._MoveDirection * life + Vector3.up * height;
				float moveLength = Vector3.Distance(new Vector3(_disappearPosition.x, 0f, _disappearPosition.z), 
				                                    new Vector3(projPosition.x, 0f, projPosition.z));
				
				bool isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)(Constants.ActorExistType.Elite));
				
				// The start state flies to the circle, the move state re-emerges behind the
				// target, and the end state finishes the projectile; both flight states share the
				// same target reference.
				StateMachine<Constants.ObjectState, object> projStateMachine = new StateMachine<Constants.ObjectState, object>();
				projStateMachine.AddState(Constants.ObjectState.CommonStart, new ImpSkillAction2ProjectileStartState(moveLength, _owner._TargetObject));
				projStateMachine.AddState(Constants.ObjectState.CommonMove, new ImpSkillAction2ProjectileMoveState(_owner.GetEffectPathKey("2mct"), height, 
				                                                                                                   _owner._TargetObject, _targetPos, _targetDir, isElite));
				projStateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());
				
				Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("2fp"),
				                                                                                         "AssetBundleCacheAutoDelete",
				                                                                                         projPosition,
				                                                                                         projInfo,
				                                                                                         projStateMachine
				                                                                                         );
				//Shadow
				GameObject shadow = null;
				// Both branches create the same shadow; only its local height differs, -0.02 for
				// elites and -0.01 otherwise.
				float y = 0f;
				if(isElite == true)
				{
					shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject, 1f, 0f, Constants.ShadowType.Projectile);
					y = -2f;
				}
				else
				{
					shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject, 1f, 0f, Constants.ShadowType.Projectile);
					y = -1f;
				}
				
				// Reset local rotations before applying the shadow's local y offset.
				projectile.transform.localRotation = Quaternion.identity;
				shadow.transform.localRotation = Quaternion.identity;
				Vector3 shadowPos = shadow.transform.localPosition;
				shadowPos.y = y * 0.01f;
				shadow.transform.localPosition = shadowPos;
				
				////////////////////////////////////////////////////////////////////////
				result = true;
			}
				break;
			case AnimationEventType.SpawnEffect:
				{
					switch(animationEvent._KeyName)
					{
					// result stays false for every SpawnEffect event, including 'circle', so the
					// base handler also receives them afterwards.
					case "circle":
						_isLookAt = false;
						// Circle sits 0.02 ahead of the owner and one owner height up; the
						// projectile's first leg ends at this point's x/z distance.
						_disappearPosition = _owner.transform.position + _owner.transform.forward * 2f * 0.01f + _owner.transform.up * _owner._Height;
						
						_castCircle = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2mct"),
						                                                                           "AssetBundleCacheAutoDelete",
						                                                                           _disappearPosition);
						// Align the circle with the owner's facing.
						_castCircle._RootObject.transform.forward = _owner.transform.forward;
						
						bool isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)(Constants.ActorExistType.Elite));
						GameObject shadow  = SingletonBase<ShadowManager>.Instance.CreateShadow(_castCircle._RootObject, 1f, 0f,  Constants.ShadowType.Projectile);
						shadow.transform.localRotation = Quaternion.identity;
						Vector3 position = shadow.transform.localPosition;
						Vector3 scale = shadow.transform.localScale;
						
						// Elite shadows sit lower and are twice as wide; normal ones are 1.3 times
						// wider and 0.7 times as deep.
						if(isElite == true)
						{
							position.y = -0.025f;
							scale.x *= 2f;
						}
						else
						{
							position.y = -0.013f;
							scale.x *= 1.3f;
							scale.z *= 0.7f;
						}
						
						shadow.transform.localPosition = position;
						shadow.transform.localScale = scale;
						break;
					}
				}
				break;
			}
			// endof switch(animationEvent._AniEventType)
			break;
		}
		// endof switch(evt._commonEventType)
		
		if(result == true)
			return true;
		
		return base.OnMessage(senderObj, evt);
	}
	
	/// <summary>
	/// First flight leg: moves the projectile along its direction at its velocity until it has
	/// travelled _maxMoveLength, then hides the model and switches to CommonMove; a missing or dead
	/// target ends the projectile instead.
	/// </summary>
	public class ImpSkillAction2ProjectileStartState : BaseProjectileState
	{
		protected float			_maxMoveLength;
		/// <summary>
		/// Distance accumulated across frames and compared with _maxMoveLength on every Update.
		/// </summary>
		protected float			_moveLength;
		protected ObjectBase	_target;
		
		public ImpSkillAction2ProjectileStartState(float length, ObjectBase target)
		{
			_maxMoveLength = length;
			_target = target;
		}
		
		public ImpSkillAction2ProjectileStartState(Projectile owner) : base(owner)
		{
			
		}
		
		public override void 	Update ()
		{
			if(_target == null || _target._IsDie == true)
			{
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
				return ;
			}
			
			// Per-frame step: with velocity 0.1 and deltaTime 0.02 the step is 0.002 long, so a
			// 0.016 leg ends after roughly eight frames.
			Vector3 delta = _owner._MoveDirection.normalized * _owner._Velocity * Time.deltaTime;
			_owner.transform.position += delta;
			// Distance from zero is the step's length.
			_moveLength += Vector3.Distance(delta, Vector3.zero);
			
			if(_moveLength >= _maxMoveLength)
			{
				// Model is hidden here; the move state shows it again after its delay.
				_owner._ModelObject.SetActive(false);
				_owner.ChangeState(Constants.ObjectState.CommonMove);
				return ;
			}
		}
	}
	
	
	/// <summary>
	/// Second flight leg: jumps the hidden projectile to a point behind the captured target
	/// position and shows a circle effect there. It then waits _delay seconds before letting
	/// ProjectileMoveState fly it along the captured target facing.
	/// </summary>
	public class ImpSkillAction2ProjectileMoveState : ProjectileMoveState
	{
		protected ObjectBase	_target;
		protected State			_state;
		/// <summary>
		/// Seconds to wait before the model reappears; each projectile gets its own instance, so
		/// this countdown runs once.
		/// </summary>
		protected float			_delay = 0.4f;
		/// <summary>
		/// Effect key for the circle shown where the projectile reappears.
		/// </summary>
		protected int 			_circlePathKey;
		protected SimpleEffect	_circle;
		protected bool			_isElite;
		protected float 		_height;
		private Vector3			_targetPos;
		private Vector3 		_targetDir;
		
		protected enum State
		{
			Delay,
			Move,
		}
		
		public ImpSkillAction2ProjectileMoveState(int circiePathKey, float height, ObjectBase target, Vector3 targetPos, Vector3 targetDir, bool isElite = false)
		{
			_circlePathKey = circiePathKey;
			_height = height;
			_target = target;
			_targetPos = targetPos;
			_targetDir = targetDir;
			_isElite = isElite;
		}
		
		public ImpSkillAction2ProjectileMoveState(Projectile owner) : base(owner)
		{
			
		}
		
		public override void 	Enter ()
		{
			// A missing or dead target ends the projectile before any repositioning or effect
			// creation.
			if(_target == null || _target._IsDie == true)
			{
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
				return ;
			}
			
			base.Enter();
			
			// Place it 0.03 back along the target's captured facing, raised by the launch height,
			// and aim it along that facing so it passes through the captured position.
			_owner.transform.position = _targetPos - _targetDir * 3f * 0.01f;
			
			_owner.transform.position += Vector3.up * _height;
			
			_owner.SetMoveDirection(_targetDir);
			
			if(_circlePathKey > 0)
			{
				_circle = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_circlePathKey,
				                                                                           "AssetBundleCacheAutoDelete",
				                                                                           _owner.transform.position);
				_circle._RootObject.transform.forward = _targetDir;
			}
			
			// Same shadow sizing as the skill's cast circle: elites sit lower and wider, others
			// wider and shallower.
			GameObject shadow  = SingletonBase<ShadowManager>.Instance.CreateShadow(_circle._RootObject, 1f, 0f, Constants.ShadowType.Projectile);
			shadow.transform.localRotation = Quaternion.identity;
			Vector3 position = shadow.transform.localPosition;
			Vector3 scale = shadow.transform.localScale;
			
			if(_isElite == true)
			{
				position.y = -0.025f;
				scale.x *= 2f;
			}
			else
			{
				position.y = -0.013f;
				scale.x *= 1.3f;
				scale.z *= 0.7f;
			}
			
			shadow.transform.localPosition = position;
			shadow.transform.localScale = scale;
			
			// Start in Delay; Update waits before moving.
			_state = State.Delay;
			
		}
		
		public override void 	Update ()
		{
			// The target is rechecked every frame, so its death ends the projectile during the
			// delay as well as during movement.
			if(_target == null || _target._IsDie == true)
			{
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
				return ;
			}
			
			switch(_state)
			{
			case State.Delay:
				// Example: with 0.25 s frames, _delay goes 0.4, 0.15, -0.1, so the model reappears
				// and the state switches to Move on the second frame, with the first movement on
				// the third.
				if(_delay > 0f)
				{
					_delay -= Time.deltaTime;
					
					if(_delay <= 0f)
					{
						_owner._ModelObject.SetActive(true);
						_state = State.Move;
					}
				}
				break;
			case State.Move:
				base.Update ();
				break;
			}
		}

		public override void	Leave ()
		{
			base.Leave ();
			
			// The circle is removed whenever the move state is left, including when the target
			// dies.
			if(_circle != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_circle.GetHashCode());
				_circle = null;
			}
				
		}
	}
}
