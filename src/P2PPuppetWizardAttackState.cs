/*
 * Plays a puppet wizard's basic attack combo. Enter plays the clip "atk_" plus the three-digit
 * attack count and keeps its length as a countdown. Update calls Leave when the countdown ends.
 * Animation events drive the attack: Attack keys fire bullet projectiles or send buff events.
 * SpawnEffect creates a held effect, which an Other event named "nondel" turns into an effect
 * projectile. Leave deletes any effect still held. The nested classes are projectile states.
 */
using UnityEngine;
using System.Collections.Generic;

using Constants;

/**
 * <pre>
 *		    [^   P2PPuppetWizardAttackState 클래스   ^] - Attack
 *		설   명 :	Wizard의 공격을 담당하는 State
 * </pre>
 */

public class P2PPuppetWizardAttackState : P2PPuppetPlayerAttackState
{
	/// <summary>
	/// Seconds left in the attack clip, taken from the Play return value in Enter.
	/// </summary>
	protected float _attackAniTime						= 0.0f;
	/// <summary>
	/// Gates the Spasticity animation event. ResetValue clears it on each Enter.
	/// </summary>
	protected bool _isSpasticity						= false;
	protected P2PPuppetWizard _wizardRoot						= null;

	protected GameObject _curMagicBallObj				= null;
	/// <summary>
	/// Holds the effect from SpawnEffect until the "nondel" event hands it to a projectile or Leave
	/// deletes it.
	/// </summary>
	protected SimpleEffect _shootingEffect				= null;
	/// <summary>
	/// Cached on the first Enter. It stays null if the bone is not found, and the lookup then
	/// repeats on the next Enter.
	/// </summary>
	protected Transform _attackSocketTrans				= null;

	/// <summary>
	/// Set by SetActionValue and set back to true by ResetValue.
	/// </summary>
	protected bool _isResetCount						= true;

	public P2PPuppetWizardAttackState(P2PPuppetStateHandler handler) : base(handler)
	{
		// The owner must carry a P2PPuppetWizard, because later calls use _wizardRoot without a
		// null check.
		_wizardRoot = handler._Owner.GetComponent<P2PPuppetWizard>();
	}

	public override void SetActionValue(params object[] args)
	{
		// Needs at least one argument. A non-bool first argument leaves the flag unchanged.
		if(args[0] is bool)
		{
			_isResetCount = (bool)args[0];
		}
	}


	//!< 값 초기화
	protected void ResetValue()
	{
		_wizardRoot._isNextAttack = false;
		_attackAniTime = 0.0f;
		_isSpasticity = false;
		_isResetCount = true;
	}

	//!< 상태 진입
	public override void Enter()
	{
		base.Enter();

		if (_attackSocketTrans == null)
		{
			_attackSocketTrans = GameUtil.FindTransformByName(_wizardRoot.transform, "shot_dummy");
		}

		// ResetValue must run before Play, because it zeroes _attackAniTime, which Play then sets.
		_wizardRoot._MoveController.Stop();

		ResetValue();

		//!< Attack표시
		string tmp = _wizardRoot._CurAttackCount.ToString("000");
		// For example, a _CurAttackCount of 3 gives "atk_003". The clip plays once at _AtkSpeed.
		_attackAniTime = _wizardRoot._AnimationController.Play("atk_" + tmp,
		                                                     _wizardRoot._AtkSpeed,
		                                                     WrapMode.Once,
		                                                     false);
	}

	//!< 상태 업데이트
	public override void Update()
	{
		base.Update();

		// Time counts down only while the animation is not frozen, so a frozen clip holds the
		// state longer.
		if(_attackAniTime > 0)
		{
			if(_wizardRoot._AnimationController.GetAnimaionSpeed() > 0.0f)
			{
				_attackAniTime -= Time.deltaTime;
			}
		}
		else
		{
			// 내 Action이 끝나면 Idle로
			Leave();
		}
	}


	/// <summary>
	/// Returns early when atkIndex is not below the number of default attacks. The projectile gets
	/// a ready, move and finish state, with the delay passed to the ready state.
	/// </summary>
	private void ShootBullet(int atkIndex, float delay = 0.0f)
	{
		if (_handler._Owner._DefaultAttacks.Count <= atkIndex)
		{
			return;
		}

		if (atkIndex < 1 && atkIndex > 4)
		{
			return;
		}

		Proj.ProjectileInfo initInfo = GameUtil.GetDefaultProjectileInfo(_handler._Owner, _handler._Owner.GetAttackDamage(atkIndex));

		Vector3 startPosition = new Vector3(0.0f, 0.0f, 0.0f);
		if (_attackSocketTrans != null)
		{
			startPosition = _attackSocketTrans.position;
		}
		else
		{
			// Without the socket, the bullet starts 0.005 along the move direction and 0.01 up
			// from the owner.
			startPosition = _handler._Owner.transform.position + initInfo._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f;
		}
		
		List<BuffEvent> buffs = null;
		// For example, atkIndex 2 gives 323999001 + 2 - 1 + 100 = 323999102. If the table lacks
		// that code, buffs stay null and are passed to the move state as null.
		int id = 323999001 + atkIndex - 1 + 100;
		
		if (OBTARIX.DataTable.Instance.HasCode(id))
		{
			buffs = GameUtil.GetBuffs(id, _handler._Owner);

			_handler._Owner.SetSendBuffEvents(buffs);
		}
		
		StateMachine<ObjectState, object> projectileStat = new StateMachine<ObjectState, object>();
		WizardDefaultAttackReadyState readyState = new WizardDefaultAttackReadyState(atkIndex);
		readyState.SetActionValue(delay);
		projectileStat.AddState(ObjectState.CommonStart, readyState);
		projectileStat.AddState(ObjectState.CommonMove, new WizardDefaultAttackMoveState(atkIndex, 0, buffs));
		projectileStat.AddState(ObjectState.CommonEnd, new WizardDefaultAttackFinishState(atkIndex));

		Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_wizardRoot.GetEffectPathKey("attack"),
		                                                                                         "AssetBundleCacheAutoDelete",
		                                                                                         startPosition,
		                                                                                         initInfo,
		                                                                                         projectileStat);
		// Turns the projectile to face its travel direction.
		projectile.transform.LookAt(projectile.transform.position + initInfo._MoveDirection);

		GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject,
		                                                                       0.7f,
		                                                                       0.0f,
		                                                                       Constants.ShadowType.Projectile);
		shadow.transform.localRotation = Quaternion.identity;

		Vector3 shadowPos = shadow.transform.localPosition;
		// The shadow's local y is 0.6 times the owner's height minus the start height. A start 1.0
		// above the owner gives -0.6.
		shadowPos.y = (_handler._Owner.transform.position.y - startPosition.y) * 0.6f;
		shadow.transform.localPosition = shadowPos;
	}

	//!< 상태 메시지 수신
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		// Events are never passed to the base class here. Other, Attack and EndAni return true.
		// StartAni, Spasticity, SpawnEffect and non-animation events return false.
		if (evt == null)
		{
			return false;
		}

		bool returnVal = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch (animationEvent._AniEventType)
				{
					case AnimationEventType.Other:
					{
						// The key name is compared in lower case. The block runs only while an
						// effect from SpawnEffect is held.
						if (animationEvent._KeyName.ToLower() == "nondel" &&
						    _shootingEffect != null)
						{
							SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(_shootingEffect.GetHashCode());

							// Every ProjDamageEvent in this list is switched to the Effect
							// projectile type. The list is then cloned before it is sent.
							List<BuffEvent> buffs = GameUtil.GetBuffs(323999008, _handler._Owner);

							for (int ii = 0, max = buffs.Count; ii < max; ++ii)
							{
								ProjDamageEvent damageBuff = buffs[ii] as ProjDamageEvent;
								if (damageBuff != null)
								{
									damageBuff._ProjType = Proj.Type.Effect;
								}
							}

							List<BuffEvent> receiveBuffs = GameUtil.CloneBuffList(buffs);
							_handler._Owner.SetSendBuffEvents(receiveBuffs);

							Proj.EffectProjectileInfo initInfo = GameUtil.GetDefaultEffectProjectileInfo(_wizardRoot,
							                                                                             receiveBuffs);
							initInfo._Effect = _shootingEffect;
							// Clearing the field hands the effect to the projectile, so Leave will
							// not delete it.
							_shootingEffect = null;

							StateMachine<ObjectState, object> projectileStat = new StateMachine<ObjectState, object>();
							projectileStat.AddState(ObjectState.CommonStart, new EffectProjectileReadyState());
							projectileStat.AddState(ObjectState.CommonMove, new WizardWavePlayState());
							projectileStat.AddState(ObjectState.CommonEnd, new EffectProjectileFinishState());

							// Passes 0 and null for the asset, because the visual comes from
							// initInfo._Effect. The projectile starts at the owner and faces the
							// owner's forward direction.
							Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0,
																													 null,
							                                                                                                 _handler._Owner.transform.position,
																													 initInfo,
																													 projectileStat);

							projectile.transform.forward = _handler._Owner.transform.forward;
						}

						returnVal = true;
						break;
					}
					case AnimationEventType.Attack:
					{
						// Key indexes of 0 or below are consumed without any action.
						if (animationEvent._KeyIndex <= 0)
						{
							return true;
						}

						// If _MaxAttackCount is 5, keys 1 to 5 raise the attack count and keys 1
						// to 4 fire bullets. Key 5 takes the buff branch below.
						if (animationEvent._KeyIndex <= _handler._Owner._MaxAttackCount)
						{
							_wizardRoot.AddAttackCount();
						}

						if (animationEvent._KeyIndex < _handler._Owner._MaxAttackCount)
						{
							ShootBullet(animationEvent._KeyIndex);
							// Keys 1 and 2 fire a second bullet with a 0.1 second delay.
							if (animationEvent._KeyIndex == 1 ||
								animationEvent._KeyIndex == 2)
							{
								ShootBullet(animationEvent._KeyIndex, 0.1f);
							}
						}
						else
						{
							// For example, key 6 gives 323999006. If the table lacks the code, the
							// event is consumed and nothing is sent.
							int id = 323999001 + (animationEvent._KeyIndex - 1);

							if (animationEvent._KeyIndex == 5)
							{
								id = 323999005;
							}

							// 5타, 5타 3차, 5타 마지막
							bool exist = OBTARIX.DataTable.Instance.HasCode(id);
							if (!exist)
							{
								return true;
							}

							List<BuffEvent> attackBuffs = GameUtil.GetBuffs(id, _handler._Owner);
							// The buffs are cloned before sending, and only when the list is not
							// empty.
							if (0 < attackBuffs.Count)
							{
								List<BuffEvent> receiveBuffs = GameUtil.CloneBuffList(attackBuffs);
								_handler._Owner.SetSendBuffEvents(receiveBuffs);
							}
						}

						return true;
					}

					case AnimationEventType.EndAni:
						return true;

					case AnimationEventType.StartAni:
						break;

					case AnimationEventType.Spasticity:
					{
						if (_isSpasticity)
						{
							_wizardRoot.SpasticityAnimation();
						}
						break;
					}
					case AnimationEventType.SpawnEffect:
					{
						// The bone name in lower case selects an effect path key, and only a
						// positive key creates an effect. The effect is parented to the wizard and
						// follows its attack speed.
						string bone = animationEvent._KeyName.ToLower();
						int effectCode = _wizardRoot.GetEffectPathKey(bone);
						if (0 < effectCode)
						{
							_shootingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectCode,
																											"AssetBundleCacheAutoDelete",
																											_wizardRoot.transform);
							if (_shootingEffect != null)
							{
								_shootingEffect.SetOwner(_wizardRoot);
								_shootingEffect.SetAnimationSpeed(_wizardRoot._AtkSpeed);
							}
						}
						break;
					}
				}
				break;
			}
		}

		return returnVal;
	}

	//!< 상태 진출
	public override void Leave()
	{
		// Reopens attack input, zeroes the timer and stops movement. It then deletes any held
		// effect before base.Leave runs last.
		_wizardRoot.isAttackInputUpdate = true;

		_attackAniTime = 0.0f;

		_wizardRoot._MoveController.Stop();
		
		if (_shootingEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shootingEffect.GetHashCode());
			_shootingEffect = null;
		}

		base.Leave();
	}

	/// <summary>
	/// The attack index argument is not stored or passed to the base.
	/// </summary>
	public class P2PPuppetWizardAttackReadyState : ProjectileReadyState
	{
		public P2PPuppetWizardAttackReadyState(int attackIdx) : base() { }
	}

	public class P2PPuppetWizardAttackMoveState : ProjectileMoveState
	{
		public P2PPuppetWizardAttackMoveState(int attackCount) : base() { }

		//!< Projectile OnTriggerEnter에서 Box에 충돌 했을 때 이 함수가 호출됨.
		protected override bool CrashProcess()
		{
			// Works on a clone of the owner's buffs. For each buff it searches for targets from
			// the owner's x and z at its spawn height, along the normalized move direction.
			List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);

			List<ObjectBase> objs = null;
			for (int ii = 0, max = buffs.Count; ii < max; ++ii)
			{
				objs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffs[ii],
				                                                                          new Vector3(_owner.transform.position.x,
				            _owner._SpawnHeight,
				            _owner.transform.position.z),
																						  _owner._MoveDirection.normalized);

				// 박스에 몬스터가 걸렸다
				if (0 < objs.Count)
				{
					// On the first buff that finds targets, it records only the first target's
					// code, skips duplicates, and reports a hit. It returns false if no buff finds
					// any target.
					if (!_owner.IsExistAttackedActor(objs[0]._UniqueCode))
					{
						_owner._AttackActorSeqs.Add(objs[0]._UniqueCode);
					}
					return true;
				}
			}
			return false;
		}
	}

	public class P2PPuppetWizardAttackFinishState : ProjectileFinishState
	{
		public P2PPuppetWizardAttackFinishState(int attackIdx) : base() { }
	}
}
