/*
 * Defines the kobold archer's monster states. Skill 1 shoots one arrow, skill 2 is a forward dash
 * that hits anything within the owner's radius, and skill 3 shoots a fan of arrows. Thin
 * subclasses of the shared monster states and an elite variant that registers an extra skill-0
 * state complete the file. The skill states are driven by animation events reaching OnMessage:
 * StartAni shows hand-held arrow props, SpawnParticle spawns effects, Attack creates projectiles
 * and EndAni hides the props. Events a state handles itself return true and stop there; the rest
 * go on to the base class. Leave deletes the effects and props created during that activation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 커스텀 상태 정의
#region MonsterState

// 스킬1 사용
public class KoboldArcherSkillActionState : MonsterSkillStateBase
{
	// 멀티 히트위해서 따로 개별로 선언
	protected bool _isLookAt = false;

	/// <summary>
	/// Found by bone name in StartSkillAnimation and kept for later activations. It is the parent
	/// of the arrow prop and the preferred shooting point, with an owner-relative offset used when
	/// it is null.
	/// </summary>
	protected Transform _rightHandTrans = null;
	protected Transform _leftHandTrans = null;

	/// <summary>
	/// Created on the first StartAni of an activation, toggled by StartAni and EndAni, and
	/// destroyed in Leave, so each activation loads a fresh prop.
	/// </summary>
	protected GameObject _arrowObj = null;

	/// <summary>
	/// Reparented under the EffectManager object so it stays where it was placed instead of
	/// following the owner; Leave deletes it by hash code.
	/// </summary>
	protected SimpleEffect _windWing = null;
	protected SimpleEffect _casting = null;

	protected Animation _bowAnimation = null;

	/// <summary>
	/// World position the arrow left from, set on Attack; a wind_wing spawned afterwards is placed
	/// here. Cleared in Leave so a new activation does not reuse it.
	/// </summary>
	protected Vector3? _shootingPos = null;

	public KoboldArcherSkillActionState(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		// Index 1 selects this skill's clip from the owner.
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		if (_rightHandTrans == null)
		{
			_rightHandTrans = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
		}

		if (_leftHandTrans == null)
		{
			_leftHandTrans = GameUtil.FindTransformByName(_owner.transform, "weapon_l");
		}

		// 딱 한번만 캐싱해둔다.
		if (_bowAnimation == null)
		{
			Transform bow = GameUtil.FindTransformByName(_owner.transform, "kobold_archer_bow");
			// A missing bow bone or bow Animation aborts the skill to ActorNextActionThink;
			// _bowAnimation then stays null, so the lookup is retried on the next activation.
			if (bow == null || bow.animation == null)
			{
				_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
				return;
			}

			if (bow != null)
			{
				_bowAnimation = bow.animation;
				// Turned off so the bow only plays when Play is called further down, in step with
				// the skill.
				_bowAnimation.playAutomatically = false;

				// Clip name is the controller prefix plus "atk01w"; its wrap mode is only changed
				// when the bow actually has that clip, because GetClip returns null otherwise.
				string rate = GameUtil.MakeString(_owner._AnimationController._ClipNamePrefix, "atk01w");
				AnimationClip acClip = _bowAnimation.GetClip(rate);
				if (acClip != null)
				{
					_bowAnimation[rate].wrapMode = WrapMode.Once;
				}
			}
		}

		// The target check comes after caching, so the bow is cached even when the skill aborts
		// for lack of a target.
		if (_owner._TargetObject == null)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
			return;
		}

		if (_bowAnimation != null)
		{
			_bowAnimation.Play();
		}

		// 스킬1은 목표물 바라보기를 유지해야 한다 
		_isLookAt = true;
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Leave()
	{
		base.Leave();

		// Reset here so a wind_wing in the next activation falls back to the hand until a new
		// Attack sets it.
		_shootingPos = null;

		_owner._NavAgentController.Stop(false);

		// 꺼준다.
		if (_windWing != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_windWing.GetHashCode());
			_windWing = null;
		}

		if (_casting != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_casting.GetHashCode());
			_casting = null;
		}

		if (_arrowObj != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_arrowObj);
			_arrowObj = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		// True means the event was fully handled here. MovingEnd and SpawnParticle leave it false,
		// so the base class also receives them.
		bool isRet = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch (aniEvent._AniEventType)
				{
					case AnimationEventType.MovingEnd:
						_isLookAt = false;
						break;

					case AnimationEventType.SpawnParticle:
						// 이펙트 생성 (하드 코딩)
						switch (aniEvent._KeyName)
						{
							case "wind_wing":
								// The key is lowercased before the effect path lookup. The effect
								// is placed at the last shooting position if any, else the right
								// hand, else just ahead of and above the owner.
								_windWing = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
								_windWing.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);

								if (_shootingPos != null)
								{
									_windWing.transform.position = _shootingPos.Value;
								}
								else if (_rightHandTrans != null)
								{
									_windWing.transform.position = _rightHandTrans.position;
								}
								else
								{
									// Example: owner at the origin facing +z gives (0, 0.01,
									// 0.005), half a hundredth forward and one hundredth up.
									_windWing.transform.position = _owner.transform.position + _owner.transform.forward * 0.5f * 0.01f + Vector3.up * 0.01f;
								}
								break;
							default:
								break;
						}
						break;

					case AnimationEventType.EndAni:
						// 화살 감추기
						if (_arrowObj != null)
						{
							_arrowObj.SetActive(false);
						}
						isRet = true;
						break;

					case AnimationEventType.StartAni:
						// 화살 보여주기
						if (_arrowObj == null)
						{
							// The prop is loaded once per activation. Its rotation_root child is
							// turned 180 degrees about Y, and its local pose is read before
							// parenting and written back afterwards, so it keeps its prefab
							// offsets relative to the hand.
							_arrowObj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_owner.GetEffectPathKey("arrow")) as GameObject;

							//회전시켜주기
							Transform rotationBone = GameUtil.FindTransformByName(_arrowObj.transform, "rotation_root");
							rotationBone.localRotation = Quaternion.Euler(Vector3.up * 180);

							// 위치/방향 원상복구
							Vector3 tempPos = _arrowObj.transform.localPosition;
							Quaternion tempRot = _arrowObj.transform.localRotation;
							GameUtil.NormalizeQuaternion(ref tempRot);

							// 손에 붙여준다.
							_arrowObj.transform.parent = _rightHandTrans;
							_arrowObj.transform.localPosition = tempPos;
							_arrowObj.transform.localRotation = tempRot;
						}

						if (_arrowObj != null)
						{
							_arrowObj.SetActive(true);
						}

						isRet = true;
						break;

					case AnimationEventType.Attack:
						// 상태 만들기
						StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
						stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
						stateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
						stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());

						Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
						// Life is reduced by the length of the spawn offset. For a unit horizontal
						// direction that is sqrt(0.005² + 0.01²) ≈ 0.0112.
						projInfo._LifeValue -= Vector3.Distance(new Vector3(0, 0, 0), projInfo._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f);

						if (_rightHandTrans != null)
						{
							// The right hand is preferred as the launch point; the value is stored
							// in the field for later wind_wing placement.
							_shootingPos = _rightHandTrans.position;
						}
						else
						{
							_shootingPos = _owner.transform.position + projInfo._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f;
						}

						Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("arrow"), "AssetBundleCacheAutoDelete", _shootingPos.Value, projInfo, stateMachine, null, true, 0);

						// 화살 꼬리 붙이기
						GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_owner.GetEffectPathKey("tail_root")) as GameObject;
						go.transform.parent = proj._ModelObject.transform;
						go.transform.localPosition = new Vector3(0, 0, 0);
						go.transform.localRotation = Quaternion.identity;

						// 그림자 붙이기
						GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(proj.gameObject, 1f);
						shadow.transform.localRotation = Quaternion.identity;
						Vector3 shadowPos = shadow.transform.localPosition;
						// Puts the shadow at a fixed local height of -0.007 under the projectile.
						shadowPos.y = -0.007f;
						shadow.transform.localPosition = shadowPos;

						// 발사체 방향 회전해준다.
						proj.transform.LookAt(proj.transform.position + projInfo._MoveDirection * 0.01f);

						isRet = true;
						break;

					case AnimationEventType.MovingStart:
						break;
				}
			break;
		}

		if (isRet == true)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}

// 스킬2 사용
public class KoboldArcherSkillAction2State : MonsterSkillStateBase
{
	/// <summary>
	/// Set by the "move" event and cleared by "moveend" or by a hit. While it is true, Update
	/// pushes the owner forward and LateUpdate checks for hits.
	/// </summary>
	bool _bMove = false;

	/// <summary>
	/// Clone of the skill's buffs, made once and reused across frames while non-empty, with scope
	/// and angle overwritten for the contact check.
	/// </summary>
	List<BuffEvent> _tempBuffs = null;

	protected SimpleEffect _smogEffect = null;
	protected SimpleEffect _hitEffect = null;

	/// <summary>
	/// Set when the dash hits something; once the animation stops, it sends the owner to
	/// ActorRunAway instead of ActorNextActionThink.
	/// </summary>
	bool _hitSuccess = false;

	public KoboldArcherSkillAction2State(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Enter()
	{
		// Flags are reset before base.Enter so nothing carries over from the previous activation.
		_bMove = false;
		_hitSuccess = false;
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		// The smoke is spawned at the owner, detached under the EffectManager object and deleted
		// in Leave.
		_smogEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_smog"), "AssetBundleCacheAutoDelete", _owner.transform);
		_smogEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
	}

	public override void Update()
	{
		// base.Update is not called; this method handles timing itself. The branches are tried in
		// order: start delay, then movement, then, once the animation has stopped, run away after
		// a hit or think again otherwise.
		UpdateTargetDelay();

		// 시전 딜레이 중
		if (_checkStartDelay == true)
		{
			UpdateDelay();
		}
		else if (_bMove == true)
		{
			// Speed is five times walk speed, scaled by frame time. Example: walk speed 2 gives 10
			// units per second, about 0.167 per frame at 60 fps.
			_owner._MoveController.Move(_owner.transform.forward * _owner._WalkSpeed * 5.0f * Time.deltaTime);
		}
		else if (_owner._AnimationController._IsPlaying == false && _hitSuccess == true)
		{
			// 히트하면 도망
			_hitSuccess = false;
			// The flag is cleared before the state change so the run-away branch fires only once.
			_owner.ChangeState(Constants.ObjectState.ActorRunAway, true);
		}
		else if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
		}
	}

	public override void LateUpdate()
	{
		base.LateUpdate();

		// 움직일 때에만 공격 체크
		if (_bMove == true && _owner._TargetObject != null)
		{
			// 콜라이더 체크 안하고 버프 설정 때문에 하드코딩 해준다.
			if (_tempBuffs == null || _tempBuffs.Count <= 0)
			{
				_tempBuffs = GameUtil.CloneBuffList(_BuffEvents);
			}

			int cnt = _tempBuffs.Count;
			for (int i = 0; i < cnt; i++)
			{
				// Scope is the owner's radius and the angle is a full 360 degrees, so any target
				// touching the owner counts whatever the facing.
				_tempBuffs[i]._BuffScope = _owner._Radius;
				_tempBuffs[i]._BuffAngle = 360f;
			}
			List<ObjectBase> results = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(_tempBuffs, _owner.transform.position, _owner.transform.forward);

			// 타격 체크
			if (results.Count > 0)
			{
				_hitSuccess = true;
				// Buff events are recorded on the owner and then distributed to the found targets
				// in that order.
				_owner.SetSendBuffEvents(_tempBuffs);
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_tempBuffs);

				// Stopping the dash here means the next Update moves on to the animation-end
				// checks.
				_bMove = false;

				_hitEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.Hit_HeadButt), "AssetBundleCacheAutoDelete", _owner.transform);
				// The hit effect sits one hundredth in front of the owner.
				_hitEffect.transform.position = _owner.transform.position + _owner.transform.forward * 0.01f;
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		// 연기 제거
		if (_smogEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_smogEffect.GetHashCode());
			_smogEffect = null;
		}

		if (_hitEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_hitEffect.GetHashCode());
			_hitEffect = null;
		}

		// Both movers are stopped so the dash does not keep going after the state ends.
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isRet = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch (aniEvent._AniEventType)
				{
					case AnimationEventType.Attack:
						// Attack is consumed with no action, because damage in this skill comes
						// from the contact check in LateUpdate.
						isRet = true;
						break;

					case AnimationEventType.Other:
						switch (aniEvent._KeyName)
						{
							case "move":
								_bMove = true;
								isRet = true;
								break;

							case "moveend":
								if (_bMove == true)
								{
									_bMove = false;
								}
								isRet = true;
								break;
						}
						break;

					default:
						break;
				}
				break;
		}

		if (isRet == true)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}

// 스킬3 사용
public class KoboldArcherSkillAction3State : MonsterSkillStateBase
{
	protected bool _isLookAt = false;

	protected Transform _rightHandTrans = null;
	protected Transform _leftHandTrans = null;

	/// <summary>
	/// One prop per arrow in the fan, created at the first StartAni of an activation and destroyed
	/// and cleared in Leave.
	/// </summary>
	protected List<GameObject> _arrowObjs = new List<GameObject>();

	protected SimpleEffect _windWing = null;
	protected List<SimpleEffect> _windWings = new List<SimpleEffect>();

	protected SimpleEffect _casting = null;

	protected Animation _bowAnimation = null;
	/// <summary>
	/// Cached bow bone. It also serves as the shooting origin on MovingEnd.
	/// </summary>
	Transform _bowTrans = null;

	protected Vector3? _shootingPos = null;

	/// <summary>
	/// Degrees between neighbouring arrows, used as a pitch tilt for the props and as a yaw step
	/// for the projectiles.
	/// </summary>
	protected float _angle = 15f;
	/// <summary>
	/// Arrows run from -(_count &gt;&gt; 1) to +(_count &gt;&gt; 1). With 3 that gives -1, 0 and 1,
	/// so three arrows; an even count gives one more than the count, since 4 yields five.
	/// </summary>
	protected int _count = 3;

	public KoboldArcherSkillAction3State(MonsterRootBase owner)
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
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		if (_rightHandTrans == null)
		{
			_rightHandTrans = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
		}

		if (_leftHandTrans == null)
		{
			_leftHandTrans = GameUtil.FindTransformByName(_owner.transform, "weapon_l");
		}

		// 딱 한번만 캐싱해둔다.
		if (_bowAnimation == null)
		{
			_bowTrans = GameUtil.FindTransformByName(_owner.transform, "kobold_archer_bow");
			// Unlike skill 1, a missing bow does not abort: the skill goes on without bow
			// animation, and shooting falls back to the hand.
			if (_bowTrans != null && _bowTrans.animation != null)
			{
				_bowAnimation = _bowTrans.animation;
				_bowAnimation.playAutomatically = false;

				string clip = _owner._AnimationController._ClipNamePrefix + "atk01w";
				AnimationClip acClip = _bowAnimation.GetClip(clip);
				if (acClip != null)
				{
					_bowAnimation[clip].wrapMode = WrapMode.Once;
				}
			}
		}

		if (_owner._TargetObject == null)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
			return;
		}

		if (_bowAnimation != null)
		{
			_bowAnimation.Play();
		}

		// 슈퍼아머
		if (GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Elite))
		{
			_owner.SetSuperArmor(true);
		}

		if (GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Elite))
		{
			// Only elites get the casting effect, attached to the left hand.
			_casting = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk01_casting"), "AssetBundleCacheAutoDelete", _leftHandTrans);
		}

		_isLookAt = true;
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Leave()
	{
		base.Leave();

		_owner.SetSuperArmor(false);

		_shootingPos = null;

		_owner._NavAgentController.Stop(false);

		// 꺼준다.
		for (int i = _windWings.Count - 1; i >= 0; i--)
		{
			if (_windWings[i] != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_windWings[i].GetHashCode());
			}
		}
		if (_windWing != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_windWing.GetHashCode());
			_windWing = null;
		}

		if (_casting != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_casting.GetHashCode());
			_casting = null;
		}

		// Props are destroyed and the list emptied so the next StartAni builds them again.
		for (int i = _arrowObjs.Count - 1; i >= 0; i--)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_arrowObjs[i]);
		}
		_arrowObjs.Clear();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isRet = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch (aniEvent._AniEventType)
				{
					case AnimationEventType.MovingEnd:
						_isLookAt = false;
						// The fan is fired from where the bow (or, without one, the hand) was at
						// MovingEnd. _shootingPos.Value is read on Attack, so MovingEnd must come first.
						if (_bowTrans != null)
						{
							_shootingPos = _bowTrans.position;
						}
						else if (_rightHandTrans != null)
						{
							_shootingPos = _rightHandTrans.position;
						}
						else
						{
							_shootingPos = _owner.transform.position + _owner.transform.forward * 0.5f * 0.01f + Vector3.up * 0.01f;
						}
						break;

					case AnimationEventType.SpawnParticle:
						// 이펙트 생성 (하드 코딩)
						switch (aniEvent._KeyName)
						{
							case "wind_wing":
								_windWing = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
								_windWing.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);

								if (_shootingPos != null)
								{
									_windWing.transform.position = _shootingPos.Value;
								}
								else if (_rightHandTrans != null)
								{
									_windWing.transform.position = _rightHandTrans.position;
								}
								else
								{
									_windWing.transform.position = _owner.transform.position + _owner.transform.forward * 0.5f * 0.01f + Vector3.up * 0.01f;
								}
								break;
							default:
								break;
						}
						break;

					case AnimationEventType.EndAni:
						// 화살 감추기
						foreach (GameObject go in _arrowObjs)
						{
							go.SetActive(false);
						}
						isRet = true;
						break;

					case AnimationEventType.StartAni:
						// 화살 보여주기
						if (_arrowObjs.Count == 0)
						{
							// With _count 3, half is 1, giving the indices -1, 0 and 1.
							int half = _count >> 1;
							for (int i = -half; i <= half; i++)
							{
								GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_owner.GetEffectPathKey("arrow")) as GameObject;

								// 위치/방향 원상복구
								Vector3 tempPos = go.transform.localPosition;
								Quaternion tempRot = go.transform.localRotation;
								GameUtil.NormalizeQuaternion(ref tempRot);

								// 손에 붙여준다.
								go.transform.parent = _rightHandTrans;
								go.transform.localPosition = tempPos;
								go.transform.localRotation = tempRot;

								//회전시켜주기
								go.transform.GetChild(0).localRotation = Quaternion.identity;
								go.transform.localRotation *= Quaternion.Euler(_angle * i, 0, 0);

								_arrowObjs.Add(go);
							}

						}

						foreach (GameObject go in _arrowObjs)
						{
							if (go != null)
							{
								go.SetActive(true);
							}
						}

						isRet = true;
						break;

					case AnimationEventType.Attack:
						// 발사체 만들기
						int hx = _count >> 1;
						for (int x = -hx; x <= hx; x++)
						{
							Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);

							// Life is reduced using the default direction, before that direction
							// is replaced by the fan direction below.
							projInfo._LifeValue -= Vector3.Distance(new Vector3(0, 0, 0), projInfo._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f);
							// The owner's rotation is combined with a yaw of _angle times the
							// index and applied to forward; the result is flattened onto the
							// ground plane. Index -1 gives a 15 degree turn to the left.
							Vector3 dir = _owner.transform.localRotation * Quaternion.Euler(0, _angle * x, 0) * Vector3.forward;
							projInfo._MoveDirection = new Vector3(dir.x, 0, dir.z);

							// Unlike skill 1, no state machine is passed for these projectiles.
							Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("arrow"), "AssetBundleCacheAutoDelete", _shootingPos.Value, projInfo, null, null, true, 0);

							// 화살 꼬리 붙이기
							GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_owner.GetEffectPathKey("tail_root")) as GameObject;
							go.transform.parent = proj._ModelObject.transform;
							go.transform.localPosition = new Vector3(0, 0, 0);
							go.transform.localRotation = Quaternion.identity;

							// 그림자 붙이기
							GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(proj.gameObject, 1f);
							shadow.transform.localRotation = Quaternion.identity;

							Vector3 shadowPos = shadow.transform.localPosition;
							shadowPos.y = -0.007f;
							shadow.transform.localPosition = shadowPos;

							// 발사체 방향 회전해준다.
							proj.transform.LookAt(proj.transform.position + projInfo._MoveDirection * 0.01f);
						}

						isRet = true;
						break;

					case AnimationEventType.MovingStart:
						break;
				}
				break;
		}

		if (isRet == true)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}

// 스킬1(1번째 스킬) 액션 0번째 스킬, 정조준하기
public class KoboldArcherSkillAction0State : MonsterSkillAction5Base
{
	/// <summary>
	/// All behaviour of this skill-0 state comes from MonsterSkillAction5Base.
	/// </summary>
	public KoboldArcherSkillAction0State(MonsterRootBase owner)
		: base(owner)
	{
	}
}
#endregion

public class KoboldArcherAttackDelayState : MonsterAttackDelayState
{
	public KoboldArcherAttackDelayState(MonsterRootBase owner)
		: base(owner)
	{
		// Marks the attack delay state as animation-typed instead of keeping the base setting.
		_stateType = StateType.Animation;
	}
}

public class KoboldArcherRunAwayState : MonsterRunAwayState
{
	public KoboldArcherRunAwayState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

public class KoboldArcherDamagedState : MonsterDamagedState
{
	public KoboldArcherDamagedState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

public class KoboldArcherKnockBackState : MonsterKnockBackState
{
	public KoboldArcherKnockBackState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

public class KoboldArcherStunState : MonsterStunState
{
	public KoboldArcherStunState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

public class KoboldArcherReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public KoboldArcherReturnToSpawnPosState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

public class KoboldArcherDieState : MonsterDieState
{
	public KoboldArcherDieState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

// 엘리트 몬스터 
public class KoboldArcher_Elite : KoboldArcher
{
	public KoboldArcher_Elite()
		: base()
	{
	}

	protected override void SetTypes()
	{
		// Adds the Elite and Monster bits; the Elite bit is what skill 3 checks for super armor
		// and the casting effect.
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		// The skill-0 state is added after the base states, and only when this object's code has a
		// valid "monster_skill0_code" entry; its action value comes from that skill's info.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code") == true)
		{
			KoboldArcherSkillAction0State skill01State = new KoboldArcherSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skill01State);
			skill01State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
