/*
 * Runs the archer's fan-shot skill, driven by animation events. Enter caches bone transforms and
 * hands off to ActorNextActionThink when there is no target, and an elite owner gains super armor
 * and a left-hand casting effect when the animation starts. StartAni builds or shows a fan of
 * arrow models, MovingEnd fixes the shooting position at the bow, wind_wing spawns a matching fan
 * of effects, Attack fires one projectile per slot, and EndAni hides the arrows. Leave removes
 * super armor, stops the nav agent and deletes all effects and arrow objects.
 */
using System.Collections.Generic;

using UnityEngine;

using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

using Constants;

using Proj;

using OBTARIX;

// 오크아처 스킬 액션 3 (Shot3)
public class OrcArcherSkillAction3State : MonsterSkillStateBase
{
	public OrcArcherSkillAction3State(MonsterRootBase owner) : base(owner)
	{
	}
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}

	protected bool _isLookAt = false;
	protected Transform _rightHandTrans = null;
	protected Transform _bowTrans = null;
	protected Transform _attackTrans = null;
	/// <summary>
	/// Null until MovingEnd or Attack captures the bow position; reset in Leave so each use
	/// captures it anew.
	/// </summary>
	protected Vector3? _shootingPos = null;
	protected List<GameObject> _arrowObjs = new List<GameObject>();
	protected List<SimpleEffect> _windWings = new List<SimpleEffect>();

	/// <summary>
	/// Fan spread: side = _count &gt;&gt; 1 and i runs from -side to side, so _count 3 gives i =
	/// -1, 0, 1 and angles of -15, 0 and 15 degrees. An even count such as 4 gives side 2 and five
	/// slots.
	/// </summary>
	protected float _angle = 15.0f;
	protected int _count = 3;
	private bool _isElite = false;
	private SimpleEffect _castingEff;
	protected Transform _leftHandTrans;

	//--------------------------------------------------------------------------------------------
	public override void Enter()
	{
		base.Enter();

		// Bone lookups are cached on first entry and kept for later entries of this state object.
		if (_rightHandTrans == null)
		{
			_rightHandTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_arrow");
		}
		if (_bowTrans == null)
		{
			_bowTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_bow001");
		}
		if (_attackTrans == null)
		{
			_attackTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
		}

		// Without a target, the state hands control straight to ActorNextActionThink and leaves
		// _isLookAt unset.
		if (_owner._TargetObject == null)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
			return;
		}

		_isLookAt = true;
	}
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Elite);
		if (_isElite)
		{
			_owner.SetSuperArmor(true);
			_leftHandTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 L Hand");
			_castingEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_casting"), "AssetBundleCacheAutoDelete",
				_leftHandTrans);
		}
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
		_owner._NavAgentController.Stop();

		// Wings are deleted through the effect manager by hash code, skipping null entries, before
		// the list is cleared.
		for (int i = _windWings.Count - 1; 0 <= i; --i)
		{
			if (_windWings[i] != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_windWings[i].GetHashCode());
			}
		}
		if (_castingEff != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_castingEff.GetHashCode());
			_castingEff = null;
		}
		_windWings.Clear();
		// Arrow models are destroyed here, so the next StartAni finds the list empty and loads new
		// ones.
		for (int i = _arrowObjs.Count - 1; 0 <= i; --i)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_arrowObjs[i]);
		}
		_arrowObjs.Clear();
	}
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		// Events that set ret are consumed here. MovingEnd, SpawnParticle and MovingStart leave
		// ret false, so they also reach the base handler.
		bool ret = false;

		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent aniEvt = (evt as AnimationEvent);
				switch (aniEvt._AniEventType)
				{
				case AnimationEventType.MovingEnd:
					_isLookAt = false;
					_shootingPos = _bowTrans.position;
					break;
				case AnimationEventType.SpawnParticle:
					{
						switch (aniEvt._KeyName)
						{
						case "wind_wing":
							{
								int side = _count >> 1;
								for (int i = -side; i <= side; ++i)
								{
									SimpleEffect simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
										_owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
										_owner.transform);
									// Each wing is created on the owner, then reparented to the
									// effect manager's object and moved to the shooting position
									// if one is known.
									simpleEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
									if (_shootingPos != null)
									{
										simpleEffect.transform.position = _shootingPos.Value;
									}
									// Yaw offset per slot, matching the projectile directions
									// fired on Attack.
									simpleEffect.transform.localRotation *= Quaternion.Euler(0, _angle * i, 0);
									_windWings.Add(simpleEffect);
								}
							}
							break;
						}
					}
					break;
				case AnimationEventType.EndAni:
					foreach (GameObject arrow in _arrowObjs)
					{
						arrow.SetActive(false);
					}
					ret = true;
					break;
				case AnimationEventType.StartAni:
					// Models are built once per visit; a later StartAni only reactivates them.
					if (_arrowObjs.Count == 0)
					{
						int side = _count >> 1;
						for (int i = -side; i <= side; ++i)
						{
							GameObject arrowObj = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_owner.GetEffectPathKey("orc_archer_arrow"));
							// The prefab's local pose is saved before reparenting and reapplied
							// after, so it becomes an offset from shot_dummy. The rotation is
							// normalized first, child 0 is reset, then each arrow is pitched about
							// X by _angle * i.
							Vector3 pos = arrowObj.transform.localPosition;
							Quaternion rot = arrowObj.transform.localRotation;

							GameUtil.NormalizeQuaternion(ref rot);
							arrowObj.transform.parent = _attackTrans;

							arrowObj.transform.localPosition = pos;
							arrowObj.transform.localRotation = rot;
							arrowObj.transform.GetChild(0).localRotation = Quaternion.identity;
							arrowObj.transform.localRotation *= Quaternion.Euler(_angle * i, 0, 0);
							_arrowObjs.Add(arrowObj);
						}
					}
					foreach (GameObject arrow in _arrowObjs)
					{
						arrow.SetActive(true);
					}
					ret = true;
					break;
				case AnimationEventType.Attack:
					{
						// Falls back to the current bow position when no MovingEnd came first.
						if (_shootingPos == null)
						{
							_shootingPos = _bowTrans.position;
						}

						int side = _count >> 1;
						for (int i = -side; i <= side; ++i)
						{
							// Each projectile gets its own state machine with ready, move and
							// finish states.
							var fsm = new StateMachine<Constants.ObjectState, object>();
							fsm.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
							fsm.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
							fsm.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());
							ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
							// Life is cut by the horizontal distance from the owner to the
							// shooting point, measured at the owner's height; a bow 0.02 away in
							// XZ takes 0.02 off.
							projInfo._LifeValue -= Vector3.Distance(_owner.transform.position, new Vector3(_shootingPos.Value.x, _owner.transform.position.y, _shootingPos.Value.z));
							// The owner's facing is turned by the slot's yaw, then flattened to
							// the XZ plane.
							Vector3 forward = _owner.transform.localRotation * Quaternion.Euler(0, _angle * i, 0) * Vector3.forward;
							projInfo._MoveDirection = new Vector3(forward.x, 0, forward.z);
							Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
								_owner.GetEffectPathKey("orc_archer_arrow"), "AssetBundleCacheAutoDelete", _shootingPos.Value, projInfo, fsm);

							// 꼬리 발생
							GameObject tailGo = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_owner.GetEffectPathKey("tail_root"));
							tailGo.transform.parent = proj._ModelObject.transform;
							tailGo.transform.localPosition = new Vector3(0, 0, 0);
							tailGo.transform.localRotation = Quaternion.identity;

							GameObject shadowGo = SingletonBase<ShadowManager>.Instance.CreateShadow(proj.gameObject, 1, 0, 4003);
							shadowGo.transform.localRotation = Quaternion.identity;
							var shadowPos = shadowGo.transform.localPosition;
							shadowPos.y = -0.009f;
							shadowGo.transform.localPosition = shadowPos;

							proj.transform.LookAt(proj.transform.position + projInfo._MoveDirection * 0.01f);
						}
						ret = true;
					}
					break;
				case AnimationEventType.MovingStart:
					break;
				}
			}
			break;
		}
		if (ret == true)
		{
			return true;
		}
		return base.OnMessage(senderObj, evt);
	}
}
