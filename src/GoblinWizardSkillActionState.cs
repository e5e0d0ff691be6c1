/*
 * Runs the wizard's first skill. It plays the skill-1 animation and reacts to its animation
 * events: it attaches a casting particle to the staff bone, fires an ice projectile on Attack, and
 * clears the particle at EndAni. When the animation stops, it hands over to AttackDelay. Whichever
 * of EndAni or Leave runs first deletes and nulls the shared casting particle.
 */
using UnityEngine;
using Proj;

public class GoblinWizardSkillActionState : MonsterSkillStateBase
{
	/// <summary>
	/// The casting effect on the staff; null when none is live.
	/// </summary>
	protected SimpleParticle	_castingParticle;
	protected Transform			_staffRoot;
	protected bool				_isLookAt;
	/// <summary>
	/// Holds the owner's Boss flag, read on each Enter; it selects the longer projectile offset.
	/// </summary>
	protected bool				_isElite;
	
	public GoblinWizardSkillActionState(MonsterRootBase owner) : base(owner)
	{}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}
	
	public override void Enter()
	{
		base.Enter();
		
		_isLookAt = true;
		
		_isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Boss);
	}
	
	public override void Update()
	{
		UpdateTargetDelay();
		
		if(_checkStartDelay)
		{
			UpdateDelay();					
			return;
		}
		
		// Once the start delay has passed, the end of the animation moves the owner to
		// AttackDelay.
		if (false == _owner._AnimationController._IsPlaying)
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
	}
	
	public override void Leave()
	{
		base.Leave();
		
		// Deleting here covers leaving the state before EndAni, so the casting effect does not
		// outlive the skill.
		if (null != _castingParticle)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
			_castingParticle = null;
		}
		
		_owner._NavAgentController.Stop(false);
	}
	
	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		bool handled = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvent = evt as AnimationEvent;
			
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.MovingEnd:
				_isLookAt = false;
				break;
			case AnimationEventType.SpawnParticle:
				switch (animationEvent._KeyName)
				{
				case "01_casting":
					// 'Dummy001' is searched for under the owner only on the first cast, then kept
					// in the field.
					if (null == _staffRoot)
						_staffRoot = GameUtil.FindTransformByName(_owner.transform, "Dummy001");
						
					// The key name is lower-cased before it is passed to the owner's
					// GetEffectPathKey.
					_castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), 
					                                                                                    "AssetBundleCacheAutoDelete", 
					                                                                                    _staffRoot);
					break;
				}
				break;
			case AnimationEventType.Attack:
				StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
				
				stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
				stateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
				stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());
				
				float difference = 0.0275f;
				
				// Boss owners spawn the projectile 0.0275 ahead along its direction; all other
				// owners use 0.0175.
				if (false == _isElite)
					difference = 0.0175f;
				
				ProjectileInfo projectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
				
				projectileInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("01_hit");
				
				// Life is reduced by the length of the spawn offset; for a level unit direction
				// and 0.0175, that is √(0.0175² + 0.01²) ≈ 0.0202, or ≈ 0.0293 with 0.0275.
				projectileInfo._LifeValue -= Vector3.Distance(new Vector3(0, 0, 0), projectileInfo._MoveDirection * difference + Vector3.up * 0.01f);
				
				
				Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("01_iceball"), 
				                                                                             "AssetBundleCacheAutoDelete", 
				                                                                             _owner.transform.position + projectileInfo._MoveDirection * difference + Vector3.up * 0.01f,
				                                                                             projectileInfo,
				                                                                             stateMachine);
				
				// The shadow is attached to the projectile object; both rotations are then reset,
				// and the shadow is dropped to local y −0.9.
				GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject, 100, 0, Constants.ShadowType.Projectile);
				
				projectile.transform.localRotation = Quaternion.identity;
				shadow.transform.localRotation = Quaternion.identity;
				
				Vector3 position = shadow.transform.localPosition;
				position.y = -0.9f;
				shadow.transform.localPosition = position;
				
				// Only Attack counts as handled; MovingEnd, SpawnParticle and EndAni still reach
				// the base handler.
				handled = true;
				
				break;
			case AnimationEventType.EndAni:
				if (null != _castingParticle)
				{
					SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
					_castingParticle = null;
				}
				break;
			}
			break;
		}
		
		if (false == handled)
			return base.OnMessage(senderObj, evt);
		
		return true;
	}
}
