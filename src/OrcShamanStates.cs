/*
 * Implements the orc shaman's skill states, thin wrappers around shared monster states, and an
 * elite shaman that adds a skill 0 state. Each skill state follows the same life cycle:
 * StartSkillAnimation spawns effects or particles, OnMessage reacts to animation events from the
 * clip, and Leave deletes whatever is still alive. Deletion goes through the effect or particle
 * manager, using the object's hash code as its handle, and then nulls the field. Skills 3 and 4
 * share one fan-shot routine that spawns several projectiles spread evenly around the shaman's
 * facing, each with its own shadow.
 */
using Constants;
using UnityEngine;

#region SkillActionStates
/// <summary>
/// Skill 1 state that adds a single effect on the owner on top of the base skill animation and
/// removes it again on Leave.
/// </summary>
public class OrcShamanSkillActionState : MonsterSkillStateBase
{
	protected SimpleEffect _effect;
	
	public OrcShamanSkillActionState(MonsterRootBase owner) : base(owner) { }
	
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
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1"), "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	/// <summary>
	/// Base Leave runs first; the null check plus nulling the field means the delete happens only
	/// once, even if Leave runs again.
	/// </summary>
	public override void Leave()
	{
		base.Leave();
		if (_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}
}

/// <summary>
/// Skill 2 state: a cast that spawns three visuals and, on the clip's Attack event, distributes
/// buffs rather than firing projectiles.
/// </summary>
public class OrcShamanSkillAction2State : MonsterSkillStateBase
{
	protected SimpleEffect _castingEffect;
	protected SimpleParticle _particle_weapon;
	protected SimpleParticle _particle_bottom;
	protected Transform _weaponTrans;
	
	public OrcShamanSkillAction2State(MonsterRootBase owner) : base(owner) { }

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
		// Looks up "Dummy_weapon" only once and caches it for later casts; the weapon particle is
		// attached to it.
		if (_weaponTrans == null)
		{
			_weaponTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_weapon");
		}
		
		// Does its own setup without calling base.StartSkillAnimation. It clears the target and
		// stops movement, plays the clip once, then spawns a head effect, a weapon particle and a
		// ground particle.
		_owner.ChangeTarget(null);
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once);
		
		_castingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_casting_head"), "AssetBundleCacheAutoDelete", _owner.transform);
		_particle_weapon = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("2_casting_weapon"), "AssetBundleCacheAutoDelete", _weaponTrans);
		_particle_bottom = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("2_bottom"), "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	public override void Leave()
	{
		base.Leave();
		
		// Stops the navigation agent after base Leave, then deletes each visual only if it still
		// exists.
		_owner._NavAgentController.Stop();
		
		if (_castingEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_castingEffect.GetHashCode());
			_castingEffect = null;
		}
		if (_particle_weapon != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_weapon.GetHashCode());
			_particle_weapon = null;
		}
		if (_particle_bottom != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_bottom.GetHashCode());
			_particle_bottom = null;
		}
	}
	
	/// <summary>
	/// On Attack, clones _BuffEvents, hands the clone to the owner, lets ObjectManager distribute
	/// it, and returns true without calling base. Every other event is passed to base.OnMessage.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProceedingCommonEvent = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch (aniEvent._AniEventType)
			{
			case AnimationEventType.Attack:
				var buffs = GameUtil.CloneBuffList(this._BuffEvents);
				_owner.SetSendBuffEvents(buffs);
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
				
				isProceedingCommonEvent = true;
				break;
			}
			break;
		}
		
		if (isProceedingCommonEvent)
		{
			return true;
		}
		
		return base.OnMessage(senderObj, evt);
	}
}

/// <summary>
/// Skill 3 state: fires a fan of projectiles spaced _angle degrees apart around the shaman's
/// facing.
/// </summary>
public class OrcShamanSkillAction3State : MonsterSkillStateBase
{
	private Transform _weaponTrans;
	private Transform _attackTrans;

	protected Vector3? _shootingPos;
	protected float _angle = 40;
	protected int _count = 9;
	protected SimpleParticle _particle_weapon;

	public OrcShamanSkillAction3State(MonsterRootBase owner) : base(owner) { }

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}

	public override void Enter()
	{
		base.Enter();
		// The weapon and shot points are found by name on the first Enter and cached; _attackTrans
		// is the origin of every projectile.
		if (_weaponTrans == null)
		{
			_weaponTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_weapon");
		}
		
		if (_attackTrans == null)
		{
			_attackTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
		}
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		_particle_weapon = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("link_ghost_ball"), "AssetBundleCacheAutoDelete", _weaponTrans);
	}
	
	/// <summary>
	/// Replaces the base Update. The target delay is updated every frame, and the start delay is
	/// counted while _checkStartDelay is set. After that, the state switches to ActorAttackDelay
	/// once the clip stops playing.
	/// </summary>
	public override void Update()
	{	
		UpdateTargetDelay();
		if (_checkStartDelay)
		{
			UpdateDelay();
		}
		else if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(ObjectState.ActorAttackDelay);
		}
	}
	
	/// <summary>
	/// Deletes the weapon particle if EndAni has not already done so, then stops the navigation
	/// agent.
	/// </summary>
	public override void Leave()
	{
		base.Leave();
		if (_particle_weapon != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_weapon.GetHashCode());
			_particle_weapon = null;
		}
		
		_owner._NavAgentController.Stop();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProceedingCommonEvent = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch (aniEvent._AniEventType)
			{
			case AnimationEventType.Attack:
				// halfCount is _count shifted right by one, and the loop runs from -halfCount to
				// halfCount. With _count 9, halfCount is 4, giving nine shots from -160 to 160
				// degrees in 40-degree steps. An even count gives one more shot than _count; for
				// example, 4 gives five.
				int halfCount = _count >> 1;
				for (int i = -halfCount; i <= halfCount; ++i)
				{
					Proj.ProjectileInfo projectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, this._BuffEvents);
					projectileInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("01_hit");
					
					// Reads _MoveDirection from the default info before the lines below replace
					// it. For a unit horizontal direction, this removes sqrt(0.0275² + 0.01²),
					// about 0.0293, from the life value.
					projectileInfo._LifeValue -= Vector3.Distance(Vector3.zero, (projectileInfo._MoveDirection * 2.75f) * 0.01f + Vector3.up * 0.01f);
					// Rotates forward by _angle * i around y within the owner's local rotation,
					// then drops y so the shot travels horizontally.
					Vector3 direction = _owner.transform.localRotation * Quaternion.Euler (0, _angle * i, 0) * Vector3.forward;
					projectileInfo._MoveDirection = new Vector3(direction.x, 0, direction.z);
					// Spawns the projectile 0.01 ahead of the shot point along its direction.
					Projectile weaponProj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("ghost_ball"), "AssetBundleCacheAutoDelete", _attackTrans.position + projectileInfo._MoveDirection * 0.01f, projectileInfo);
					GameObject objShadow = SingletonBase<ShadowManager>.Instance.CreateShadow(weaponProj.gameObject, 1f, 0f, Constants.ShadowType.Projectile);
					objShadow.transform.localRotation = Quaternion.identity;
					Vector3 shadowLocalPos = objShadow.transform.localPosition;
					// Sets the shadow's local height to 90% of the height difference between the
					// owner and the shot point, with its local rotation reset. For example, a shot
					// point 0.02 above the owner gives -0.018.
					shadowLocalPos.y = (_owner.transform.position.y - _attackTrans.position.y) * 0.9f;
					objShadow.transform.localPosition = shadowLocalPos;
					// Turns the projectile to face along its move direction.
					weaponProj.transform.LookAt(weaponProj.transform.position + projectileInfo._MoveDirection * 0.01f);
				}
				
				isProceedingCommonEvent = true;
				break;
			// EndAni removes the weapon particle early but leaves isProceedingCommonEvent false,
			// so base.OnMessage still receives the event.
			case AnimationEventType.EndAni:
				if (_particle_weapon != null)
				{
					SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_weapon.GetHashCode());
					_particle_weapon = null;
				}
				break;
			}
			break;
		}
		
		if (isProceedingCommonEvent)
		{
			return true;
		}
		
		return base.OnMessage(senderObj, evt);
	}
}

/// <summary>
/// Skill 4 state: the same fan shot as skill 3, but with three shots 30 degrees apart (at -30, 0
/// and 30 degrees). It also has a look-at flag that is set when the animation starts and cleared on
/// MovingEnd.
/// </summary>
public class OrcShamanSkillAction4State : MonsterSkillStateBase
{
	private Transform _weaponTrans;
	private Transform _attackTrans;
	protected bool _isLookAt = false;
	protected Vector3? _shootingPos;
	protected float _angle = 30;
	protected int _count = 3;
	protected SimpleParticle _particle_weapon;

	public OrcShamanSkillAction4State(MonsterRootBase owner) : base(owner) { }

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}

	public override void Enter()
	{
		base.Enter();
		if (_weaponTrans == null)
		{
			_weaponTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_weapon");
		}
		
		if (_attackTrans == null)
		{
			_attackTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
		}
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		_particle_weapon = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("link_ghost_ball"), "AssetBundleCacheAutoDelete", _weaponTrans);
		_isLookAt = true;
	}
	
	public override void Update()
	{	
		UpdateTargetDelay();
		if (_checkStartDelay)
		{
			UpdateDelay();
		}
		else if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(ObjectState.ActorAttackDelay);
		}
	}
	
	public override void Leave()
	{
		base.Leave();
		if (_particle_weapon != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_weapon.GetHashCode());
			_particle_weapon = null;
		}
		
		_owner._NavAgentController.Stop();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProceedingCommonEvent = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch (aniEvent._AniEventType)
			{
			// MovingEnd clears the look-at flag and still falls through to base.OnMessage.
			case AnimationEventType.MovingEnd:
				_isLookAt = false;
				break;
			case AnimationEventType.Attack:
				int halfCount = _count >> 1;
				for (int i = -halfCount; i <= halfCount; ++i)
				{
					Proj.ProjectileInfo projectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, this._BuffEvents);
					projectileInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("01_hit");
					
					projectileInfo._LifeValue -= Vector3.Distance(Vector3.zero, (projectileInfo._MoveDirection * 2.75f) * 0.01f + Vector3.up * 0.01f);
					Vector3 direction = _owner.transform.localRotation * Quaternion.Euler (0, _angle * i, 0) * Vector3.forward;
					projectileInfo._MoveDirection = new Vector3(direction.x, 0, direction.z);
					Projectile weaponProj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("ghost_ball"), "AssetBundleCacheAutoDelete", _attackTrans.position + projectileInfo._MoveDirection * 0.01f, projectileInfo);
					GameObject objShadow = SingletonBase<ShadowManager>.Instance.CreateShadow(weaponProj.gameObject, 1f, 0f, Constants.ShadowType.Projectile);
					objShadow.transform.localRotation = Quaternion.identity;
					Vector3 shadowLocalPos = objShadow.transform.localPosition;
					shadowLocalPos.y = (_owner.transform.position.y - _attackTrans.position.y) * 0.9f;
					objShadow.transform.localPosition = shadowLocalPos;
					weaponProj.transform.LookAt(weaponProj.transform.position + projectileInfo._MoveDirection * 0.01f);
				}
				
				isProceedingCommonEvent = true;
				break;
			case AnimationEventType.EndAni:
				if (_particle_weapon != null)
				{
					SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_weapon.GetHashCode());
					_particle_weapon = null;
				}
				break;
			}
			break;
		}
		
		if (isProceedingCommonEvent)
		{
			return true;
		}
		
		return base.OnMessage(senderObj, evt);
	}
}

/// <summary>
/// Adds nothing to MonsterSkillAction5Base; the elite shaman registers it for skill 0.
/// </summary>
public class OrcShamanSkillAction0State : MonsterSkillAction5Base
{
	public OrcShamanSkillAction0State(MonsterRootBase owner) : base(owner) { }
}
#endregion

#region CommonState

/// <summary>
/// Marks the attack delay state as animation-type through _stateType; the wrappers below add no
/// behaviour to their base states.
/// </summary>
public class OrcShamanAttackDelayState : MonsterAttackDelayState
{
	public OrcShamanAttackDelayState(MonsterRootBase owner) : base(owner)
	{
		_stateType = StateType.Animation;
	}
}

public class OrcShamanDamagedState : MonsterDamagedState
{
	public OrcShamanDamagedState(MonsterRootBase owner) : base(owner) { }
}

public class OrcShamanKnockBackState : MonsterKnockBackState
{
	public OrcShamanKnockBackState(MonsterRootBase owner) : base(owner) { }
}

public class OrcShamanStunState : MonsterStunState
{
	public OrcShamanStunState(MonsterRootBase owner) : base(owner) { }
}

public class OrcShamanReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public OrcShamanReturnToSpawnPosState (MonsterRootBase owner) : base(owner) { }
}

public class OrcShamanDieState : MonsterDieState
{
	public OrcShamanDieState(MonsterRootBase owner) : base(owner) { }
}

/// <summary>
/// Elite shaman: adds Elite in place of Normal to the type flags, and after base setup registers a
/// skill 0 state if a valid skill 0 code exists.
/// </summary>
public class OrcShaman_Elite : OrcShaman
{
	public OrcShaman_Elite() : base() { }
	
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Elite;
		_ExistType |= ActorExistType.Monster;
	}
	
	public override void InitStateMachine()
	{
		base.InitStateMachine();
		
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code))
		{
			OrcShamanSkillAction0State skillAction0State = new OrcShamanSkillAction0State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code));
		}
	}
}
#endregion
