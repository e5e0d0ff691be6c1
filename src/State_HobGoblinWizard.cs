/*
 * Gives a hob goblin wizard monster its states, so the shared monster state machine can run its
 * moving, chasing, reacting and dying on the common base states. Four skill states react to
 * animation events: they spawn particles and effects, fire projectiles or hand out buffs at a
 * spot. In each skill's OnMessage only the Attack event is marked processed, so every other event,
 * including those handled here, also reaches the base handler. Particles kept in fields are
 * deleted in Leave, and on EndAni where a state handles it, so a skill cut short does not leave
 * them running. The elite subclass ORs the Elite flag into its type, which changes the projectile
 * offsets in skills 1 and 4, and adds a skill-0 state when its object code has one.
 */
using Constants;
using UnityEngine;
using Proj;
using System;
using BrileTia.CommonLibrary.UnityEngine;

/// <summary>
/// Passes the owner to the base state and adds no behaviour of its own; the chase, think, run-away,
/// damaged, knock-back, stun, return and die states below do the same.
/// </summary>
public class HobGoblinWizardMoveToPositionState : MonsterMoveToPositionState
{
	public HobGoblinWizardMoveToPositionState(MonsterRootBase owner)
		: base(owner)
	{
	}	
}

public class HobGoblinWizardChaseState : MonsterChaseState
{
	public HobGoblinWizardChaseState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

public class HobGoblinWizardNextActionThinkState : MonsterNextActionThinkState
{
	public HobGoblinWizardNextActionThinkState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

public class HobGoblinWizardRunAwayState : MonsterRunAwayState
{
	public HobGoblinWizardRunAwayState(MonsterRootBase owner)
		: base(owner)
	{
	}
}



/// <summary>
/// Skill 1 fires one projectile forward from the owner on the Attack animation event and shows a
/// casting particle on the staff bone while casting.
/// </summary>
public class HobGoblinWizardSkillActionState : MonsterSkillStateBase
{
	/// <summary>
	/// Kept so EndAni or Leave, whichever comes first, can delete it; null means no casting
	/// particle is alive.
	/// </summary>
	protected SimpleParticle _castingParticle;
	/// <summary>
	/// Looked up by bone name on the first casting event and reused; because of the null check, the
	/// lookup is repeated for as long as it stays null.
	/// </summary>
	protected Transform _staffRoot;
	/// <summary>
	/// Set true on Enter and cleared by the MovingEnd animation event.
	/// </summary>
	protected bool _isLookAt;
	/// <summary>
	/// Chooses the spawn offset of the projectile in the Attack handler.
	/// </summary>
	protected bool _isElite;

	public HobGoblinWizardSkillActionState(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();
		_isLookAt = true;		
		// Tests the Elite bit in the owner's existence flags, which the elite subclass sets in
		// SetTypes.
		_isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)ActorExistType.Elite);
	}

	/// <summary>
	/// Replaces the base update. While the start delay is running only the delay advances. After
	/// that the state waits for the skill animation to stop and then switches to the attack-delay
	/// state. UpdateTargetDelay runs on every frame in both phases.
	/// </summary>
	public override void Update()
	{
		UpdateTargetDelay();

		if (_checkStartDelay)
		{
			UpdateDelay();
		}
		else
		{
			if (_owner._AnimationController._IsPlaying == false)
			{
				_owner.ChangeState(ObjectState.ActorAttackDelay, true);
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		if (_castingParticle != null)
		{
			// The manager deletes by the particle's hash code, so the object passed here must be
			// the one CreateParticle returned.
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
			_castingParticle = null;
		}

		// Halts the navigation agent as the skill ends.
		_owner._NavAgentController.Stop(false);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		// Becomes true only for Attack; MovingEnd, SpawnParticle and EndAni still fall through to
		// the base handler afterwards.
		bool isProcessed = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					var animationEvent = evt as AnimationEvent;
					switch (animationEvent._AniEventType)
					{
						case AnimationEventType.MovingEnd:
							{
								_isLookAt = false;
							}
							break;

						case AnimationEventType.SpawnParticle:
							{
								switch (animationEvent._KeyName)
								{
									// This match is case-sensitive, while the effect key lookup
									// below uses the lowercased name.
									case "01_casting":
										{
											if (_staffRoot == null)
											{
												_staffRoot = GameUtil.FindTransformByName(_owner.transform, "Dummy001");
											}

											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											// Parented to the staff bone so the particle follows
											// the staff during the cast.
											_castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effPath, "AssetBundleCacheAutoDelete", _staffRoot);
										}
										break;
								}
							}

							break;

						case AnimationEventType.Attack:
							{
								// Each projectile gets its own fresh state machine with ready,
								// move and finish states; it is handed to CreateProjectile and not
								// kept here.
								var stateMachine = new StateMachine<ObjectState, object>();
								stateMachine.AddState(ObjectState.CommonStart, new ProjectileReadyState());
								stateMachine.AddState(ObjectState.CommonMove, new ProjectileMoveState());
								stateMachine.AddState(ObjectState.CommonEnd, new ProjectileFinish2State());

								// Forward distance of the spawn point from the owner: 0.0275 for
								// an elite, 0.0175 otherwise.
								var moveForward = 0.0275f;
								if (!_isElite)
									moveForward = 0.0175f;

								var info = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
								info._ExplosionEffectPathKey = _owner.GetEffectPathKey("01_hit");
								// Shortens the life value by the length of the same offset used
								// for the spawn point; for a horizontal unit direction on a
								// non-elite owner that is sqrt(0.0175² + 0.01²) ≈ 0.0202.
								info._LifeValue -= Vector3.Distance(new Vector3(0f, 0f, 0f), info._MoveDirection * moveForward + Vector3.up * 0.01f);

								// The spawn point is the owner's position, moved forward along the
								// move direction and lifted 0.01 upward.
								var projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("01_fireball"), "AssetBundleCacheAutoDelete", _owner.transform.position + (info._MoveDirection * moveForward) + Vector3.up * 0.01f, info, stateMachine);

								var shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject);
								// Both rotations are reset after the shadow is created, and the
								// shadow is then lowered to a local height of -0.9 under the
								// projectile.
								projectile.transform.localRotation = Quaternion.identity;
								shadow.transform.localRotation = Quaternion.identity;
								var localPosition = shadow.transform.localPosition;
								localPosition.y = -0.9f;
								shadow.transform.localPosition = localPosition;
								// Stops the base OnMessage from also receiving this Attack event.
								isProcessed = true;
							}
							break;

						case AnimationEventType.EndAni:
							{
								// Leave runs the same null check, so the particle is deleted only
								// once whichever path comes first.
								if (_castingParticle != null)
								{
									SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
									_castingParticle = null;
								}
							}
							break;
					}
				}
				break;
		}

		if (isProcessed == false)
			return base.OnMessage(senderObj, evt);

		return true;
	}
}

/// <summary>
/// Skill 2 fixes a spot from the target's position, places its casting and fireball effects there,
/// and on Attack hands out buffs around that spot.
/// </summary>
public class HobGoblinWizardSkillAction2State : MonsterSkillStateBase
{
	protected SimpleParticle _castingParticle;
	protected SimpleParticle _flareParticle;
	protected SimpleParticle _fireTailParticle;
	protected SimpleParticle _magicCircleParticle;
	protected SimpleParticle _magicCircleTargetParticle;
	protected Transform _staffRoot;
	/// <summary>
	/// Reset to the world origin on each Enter. If no target exists when TargetDelayAfterAction
	/// runs, effects and buffs use the origin.
	/// </summary>
	protected Vector3 _spawnPosition = new Vector3(0f, 0f, 0f);

	public HobGoblinWizardSkillAction2State(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Enter()
	{
		base.Enter();
		_spawnPosition = new Vector3(0f, 0f, 0f);
	}
	
	public override void TargetDelayAfterAction()
	{
		// The target's position is copied before the base call, so the spot is fixed at that
		// moment and does not follow the target later. Without a target the spot is left as it is.
		if (_owner._TargetObject != null)
			_spawnPosition = _owner._TargetObject.transform.position;
		base.TargetDelayAfterAction();
	}

	/// <summary>
	/// This class has no EndAni case, so all five held particles are deleted here.
	/// </summary>
	public override void Leave()
	{
		base.Leave();

		if (_castingParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
			_castingParticle = null;
		}

		if (_fireTailParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_fireTailParticle.GetHashCode());
			_fireTailParticle = null;
		}

		if (_flareParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_flareParticle.GetHashCode());
			_flareParticle = null;
		}

		if (_magicCircleParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_magicCircleParticle.GetHashCode());
			_magicCircleParticle = null;
		}

		if (_magicCircleTargetParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_magicCircleTargetParticle.GetHashCode());
			_magicCircleTargetParticle = null;
		}

		_owner._NavAgentController.Stop(false);
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProcessed = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					var animationEvent = evt as AnimationEvent;
					switch (animationEvent._AniEventType)
					{
						case AnimationEventType.Attack:
							{
								// A list built from _BuffEvents is set as the owner's sent buffs,
								// and the same list is then distributed around the fixed spot.
								var events = GameUtil.CloneBuffList(_BuffEvents);
								_owner.SetSendBuffEvents(events);
								SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(events, _spawnPosition);
								isProcessed = true;
							}

							break;

						case AnimationEventType.SpawnParticle:
							{
								switch (animationEvent._KeyName)
								{
									case "casting":
										{
											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											// Created under the owner, then moved under the
											// manager's object and placed at the spot; it stays
											// there even if the owner moves.
											_castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effPath, "AssetBundleCacheAutoDelete", _owner.transform);
											_castingParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
											_castingParticle.transform.position = _spawnPosition;
										}
										break;

									case "ef_firetail":
										{
											if (_staffRoot == null)
											{
												_staffRoot = GameUtil.FindTransformByName(_owner.transform, "Dummy001");
											}

											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											_fireTailParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effPath, "AssetBundleCacheAutoDelete", _staffRoot);
										}
										break;

									case "ef_flare":
										{
											if (_staffRoot == null)
											{
												_staffRoot = GameUtil.FindTransformByName(_owner.transform, "Dummy001");
											}

											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											_flareParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effPath, "AssetBundleCacheAutoDelete", _staffRoot);
											// Setting the parent keeps the world position, so the
											// flare stays where the staff was and no longer
											// follows it.
											_flareParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
										}
										break;

									case "ef_fireball":
										{
											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											// Not stored in a field; it destroys itself 0.5
											// seconds after its clip length, so Leave does not
											// touch it.
											var effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effPath, "AssetBundleCacheAutoDelete", _owner.transform);
											effect.transform.position = _spawnPosition;
											effect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;
											effect.SetOwner(_owner);
											effect.SelfDestroy(effect.GetClipLength() + 0.5f);
										}
										break;

									case "ef_magic-circle":
										{
											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											// Stays parented to the owner and follows it. The
											// target circle below is detached and placed at the
											// fixed spot.
											_magicCircleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effPath, "AssetBundleCacheAutoDelete", _owner.transform);
										}
										break;

									case "ef_magic-circle_target":
										{
											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											_magicCircleTargetParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effPath, "AssetBundleCacheAutoDelete", _owner.transform);
											_magicCircleTargetParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
											_magicCircleTargetParticle.transform.position = _spawnPosition;
										}
										break;
								}
							}
							break;
					}
				}
				break;
		}

		if (isProcessed)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}

/// <summary>
/// Skill 3 takes its spot from the casting effect instead of a target-delay callback. It keeps
/// super armor for the whole skill, and most of its effects remove themselves after a fixed time.
/// </summary>
public class HobGoblinWizardSkillAction3State : MonsterSkillStateBase
{
	protected SimpleParticle _flareParticle;
	protected SimpleParticle _fireTailParticle;
	protected Transform _staffRoot;
	protected Vector3 _spawnPosition = new Vector3(0f, 0f, 0f);

	public HobGoblinWizardSkillAction3State(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}

	public override void Enter()
	{
		base.Enter();

		// Execution continues after ChangeState returns, so the reset and SetSuperArmor(true)
		// below still run even without a target.
		if (_owner._TargetObject == null)
		{
			_owner.ChangeState(ObjectState.ActorNextActionThink, true);
		}

		_spawnPosition = new Vector3(0f, 0f, 0f);
		// Turned back off in Leave.
		_owner.SetSuperArmor(true);
	}
	
	public override void Leave()
	{
		base.Leave();

		_owner.SetSuperArmor(false);

		if (_fireTailParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_fireTailParticle.GetHashCode());
			_fireTailParticle = null;
		}

		if (_flareParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_flareParticle.GetHashCode());
			_flareParticle = null;
		}

		_owner._NavAgentController.Stop(false);
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProcessed = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					var animationEvent = evt as AnimationEvent;
					switch (animationEvent._AniEventType)
					{
						case AnimationEventType.Attack:
							{
								var events = GameUtil.CloneBuffList(_BuffEvents);
								_owner.SetSendBuffEvents(events);
								SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(events, _spawnPosition);
								isProcessed = true;
							}
							break;

						case AnimationEventType.SpawnParticle:
							{
								switch (animationEvent._KeyName)
								{
									case "casting":
										{
											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											// None of this state's effects is kept in a field;
											// each one destroys itself on a timer, so Leave
											// deletes only the two particles.
											var effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effPath, "AssetBundleCacheAutoDelete", _owner.transform);
											if (effect != null)
											{
												effect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;
												// This reads the target when one is present;
												// otherwise the effect stays where it was
												// created on the owner.
												if (_owner._TargetObject != null)
													effect.transform.position = _owner._TargetObject.transform.position;
												effect.SelfDestroy(0.4f);

												// The spot becomes the target's position, or the
												// point where the effect was created when there is
												// no target. The later fireball and Attack events
												// read it, so casting must come before them in the
												// animation.
												_spawnPosition = effect.transform.position;
											}
										}
										break;

									case "ef_firetail":
										{
											if (_staffRoot == null)
											{
												_staffRoot = GameUtil.FindTransformByName(_owner.transform, "Dummy001");
											}

											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											_fireTailParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effPath, "AssetBundleCacheAutoDelete", _staffRoot);
										}
										break;

									case "ef_fireball":
										{
											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											var effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effPath, "AssetBundleCacheAutoDelete", _owner.transform);
											if (effect != null)
											{
												effect.transform.position = _spawnPosition;
												effect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;
												effect.SetOwner(_owner);
												// Lives exactly one clip length, unlike skill 2,
												// which adds 0.5 seconds.
												effect.SelfDestroy(effect.GetClipLength());
											}
										}
										break;

									case "ef_magic-circle":
										{
											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											var effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effPath, "AssetBundleCacheAutoDelete", _owner.transform);
											if (effect != null)
											{
												// Stays parented to the owner and removes itself
												// after 0.5 seconds.
												effect.SelfDestroy(0.5f);
											}
										}
										break;

									case "ef_magic-circle_target":
										{
											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											var effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effPath, "AssetBundleCacheAutoDelete", _owner.transform);
											if (effect != null)
											{
												effect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;
												// Reads the target again instead of _spawnPosition,
												// so it lands at the target's current position,
												// which can differ from the casting spot.
												if (_owner._TargetObject != null)
													effect.transform.position = _owner._TargetObject.transform.position;
												effect.SelfDestroy(0.5f);
											}
										}
										break;
								}
							}
							break;
					}
				}
				break;
		}

		if (isProcessed)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}

/// <summary>
/// Skill 4 fires a horizontal fan of projectiles spread by yaw angle from the owner's facing.
/// </summary>
public class HobGoblinWizardSkillAction4State : MonsterSkillStateBase
{
	protected SimpleParticle _castingParticle;
	protected Transform _staffRoot;
	protected bool _isLookAt;
	protected Vector3? _shootingPos;
	protected bool _isElite;

	/// <summary>
	/// Yaw step in degrees between neighbouring projectiles in the fan.
	/// </summary>
	protected float _angle = 15f;
	/// <summary>
	/// Number of fan projectiles.
	/// </summary>
	protected int _count = 3;
	
	public HobGoblinWizardSkillAction4State(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}

	public override void Enter()
	{
		base.Enter();
		_isLookAt = true;
		_isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)ActorExistType.Elite);
	}

	public override void Update()
	{
		UpdateTargetDelay();

		if (_checkStartDelay)
		{
			UpdateDelay();
		}
		else
		{
			if (_owner._AnimationController._IsPlaying == false)
			{
				_owner.ChangeState(ObjectState.ActorAttackDelay, true);
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		if (_castingParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
			_castingParticle = null;
		}

		_owner._NavAgentController.Stop(false);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProcessed = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					var animationEvent = evt as AnimationEvent;
					switch (animationEvent._AniEventType)
					{
						case AnimationEventType.MovingEnd:
							{
								_isLookAt = false;
							}
							break;

						case AnimationEventType.SpawnParticle:
							{
								switch (animationEvent._KeyName)
								{
									case "01_casting":
										{
											if (_staffRoot == null)
											{
												_staffRoot = GameUtil.FindTransformByName(_owner.transform, "Dummy001");
											}

											var effPath = _owner.GetEffectPathKey(animationEvent._KeyName.ToLower());
											_castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effPath, "AssetBundleCacheAutoDelete", _staffRoot);
										}
										break;
								}
							}
							break;

						case AnimationEventType.Attack:
							{
								var moveForward = 0.0275f;
								if (!_isElite)
									moveForward = 0.0175f;

								// halfCount = _count >> 1. The loop runs 2·halfCount + 1 times, so
								// an odd count gives exactly _count shots; for 3, halfCount is 1
								// and i runs -1, 0, 1, giving yaws of -15°, 0° and 15°.
								var halfCount = _count >> 1;
								for (int i = -halfCount; i <= halfCount; i++)
								{
									var stateMachine = new StateMachine<ObjectState, object>();
									stateMachine.AddState(ObjectState.CommonStart, new ProjectileReadyState());
									stateMachine.AddState(ObjectState.CommonMove, new ProjectileMoveState());
									stateMachine.AddState(ObjectState.CommonEnd, new ProjectileFinish2State());

									var info = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
									info._ExplosionEffectPathKey = _owner.GetEffectPathKey("01_hit");
									// This uses the default move direction, before it is replaced
									// two lines below, so every projectile gets the same life cut.
									info._LifeValue -= Vector3.Distance(new Vector3(0f, 0f, 0f), info._MoveDirection * moveForward + Vector3.up * 0.01f);

									// Rotates forward by the owner's local rotation and then by a
									// yaw of _angle·i; the y part is dropped next so the shot
									// travels flat.
									var dir = _owner.transform.localRotation * Quaternion.Euler(0f, _angle * i, 0f) * Vector3.forward;
									info._MoveDirection = new Vector3(dir.x, 0f, dir.z);

									var projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("01_fireball"), "AssetBundleCacheAutoDelete", _owner.transform.position + (info._MoveDirection * moveForward) + Vector3.up * 0.01f, info, stateMachine);
									// Faces the projectile along its direction; the rotation reset
									// after the shadow is created follows this call.
									projectile.transform.LookAt(projectile.transform.position + info._MoveDirection * 0.01f);

									var shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject);
									projectile.transform.localRotation = Quaternion.identity;
									shadow.transform.localRotation = Quaternion.identity;
									var localPosition = shadow.transform.localPosition;
									localPosition.y = -0.9f;
									shadow.transform.localPosition = localPosition;
								}

								// Set once after the loop, so the base handler does not also
								// receive this Attack event.
								isProcessed = true;
							}
							break;

						case AnimationEventType.EndAni:
							{
								if (_castingParticle != null)
								{
									SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
									_castingParticle = null;
								}
							}
							break;
					}
				}
				break;
		}

		if (isProcessed == false)
			return base.OnMessage(senderObj, evt);

		return true;
	}
}

/// <summary>
/// Skill 0 takes all its behaviour from MonsterSkillAction5Base; only the elite subclass registers
/// it.
/// </summary>
public class HobGoblinWizardSkillAction0State : MonsterSkillAction5Base
{
	public HobGoblinWizardSkillAction0State(MonsterRootBase owner) : base(owner)
	{ }
}



/// <summary>
/// Differs from the base attack delay only by marking its state type as Animation.
/// </summary>
public class HobGoblinWizardAttackDelayState : MonsterAttackDelayState
{
	public HobGoblinWizardAttackDelayState(MonsterRootBase owner)
		: base(owner)
	{
		_stateType = StateType.Animation;
	}
}


public class HobGoblinWizardDamagedState : MonsterDamagedState
{
	public HobGoblinWizardDamagedState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

public class HobGoblinWizardKnockBackState : MonsterKnockBackState
{
	public HobGoblinWizardKnockBackState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

public class HobGoblinWizardStunState : MonsterStunState
{
	public HobGoblinWizardStunState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

public class HobGoblinWizardReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public HobGoblinWizardReturnToSpawnPosState(MonsterRootBase owner)
		: base(owner)
	{
	}
}


public class HobGoblinWizardDieState : MonsterDieState
{
	public HobGoblinWizardDieState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

/// <summary>
/// Elite form of the wizard; it keeps the base state machine and may add a skill-0 state.
/// </summary>
public class HobGoblinWizard_Elite : HobGoblinWizard
{
	protected override void SetTypes()
	{
		// Both flags are ORed into the existing value, so the IsMarked checks in skills 1 and 4
		// pick the larger 0.0275 offset.
		_ExistType |= ActorExistType.Elite;
		_ExistType |= ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		// Without a valid skill-0 code for this object, the state machine gets no
		// ActorSkillAction0 entry.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			var skillAction0State = new HobGoblinWizardSkillAction0State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skillAction0State);
			// Reads the same skill key as the check above and applies its info once the state is
			// registered.
			skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
