/*
 * Runs one attack cycle of a hand-shaped trap monster in three sub-phases, chosen by _detailState
 * in Update. Start turns the body toward the target while the opening animation plays. Loop keeps
 * a ground particle and a stretched beam effect on the target and raises an Attack message on each
 * damage tick. End turns the body back to the forward saved on first entry and then moves to
 * CommonAttackDelay. Animation events arriving through OnMessage create the effects, and the
 * Attack event spreads cloned buffs around the particle. Leave frees the effects and resets
 * per-cycle fields, but skill data cached by SettingFirst is kept.
 */
using OBTARIX;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 몬스터 기본 공격 스테이트
/// </summary>
public class MonsterHandAttackState : MonsterHandBaseState
{
	/// <summary>
	/// Body forward captured by SettingFirst on the first entry only; UpdateEnd rotates back to it
	/// every cycle.
	/// </summary>
	protected Vector3 _foward;
	/// <summary>
	/// -1 means not yet read; it stays -1 if none of the skill's buffs is a damage buff.
	/// </summary>
	protected float _totalTickTime = -1;
	protected List<BuffEvent> _buffEvents = null;
	/// <summary>
	/// Once set, SettingFirst returns at once on every later Enter, so cached data and _foward are
	/// never refreshed.
	/// </summary>
	protected bool _isFirst = false;
	protected Constants.DetailState _detailState = Constants.DetailState.None;

	protected SimpleEffect _atk01StartEffect = null;
	protected SimpleEffect _atk01LoopEffect = null;
	protected SimpleEffect _atk01EndEffect = null;
	protected SimpleParticle _atkzoneLoopParticle = null;

	/// <summary>
	/// Point the body turns toward and the end point used to stretch beam effects; while null, both
	/// MainBodyLookAtTarget and ReSizeEffect do nothing.
	/// </summary>
	protected Vector3? _targetPos = null;
	/// <summary>
	/// Cleared when the target is lost during Start, which stops the effect01_end event from
	/// spawning the end effect.
	/// </summary>
	protected bool _isEndEffect = true;

	protected bool _isSetFirstPosition = false;

	/// <summary>
	/// Starts at 0, so the first Loop frame already goes below zero and fires an Attack at once.
	/// </summary>
	protected float _curTickTime = 0;
	/// <summary>
	/// Read from the skill's buff2_value and scaled by 0.01, so a table value of 250 becomes 2.5.
	/// </summary>
	protected float? _traceSpeed = null;

	protected float _returnSpeed = 5.0f;
	/// <summary>
	/// Direction of the loop beam at the moment it is deleted, reused by the end effect so both
	/// point the same way.
	/// </summary>
	protected Vector3 _prevFoward = new Vector3();

#region State Method

	public MonsterHandAttackState(ObjectBase owner) : base(owner)
	{
	}

	/// <summary>
	/// Lazily caches the buff list, the trace speed and the tick time, then records the body's
	/// forward.
	/// </summary>
	protected void SettingFirst()
	{
		if (_isFirst)
		{
			return;
		}

		if (_buffEvents == null)
		{
			var skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
			_buffEvents = GameUtil.GetBuffs(skillCode, _owner);
		}

		if (_traceSpeed == null)
		{
			var skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
			_traceSpeed = (float)(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "buff2_value")) * 0.01f;
		}

		// Uses the total time of the first damage buff in the list as the interval between hits.
		if (_totalTickTime < 0)
		{
			foreach (var buff in _buffEvents)
			{
				if (Buff.IsDamageBuff(buff._BuffCode))
				{
					_totalTickTime = buff._BuffTotalTime;
					break;
				}
			}
		}

		_foward = _owner._MonsterHandBody.forward;
		_isFirst = true;
	}

	public override void Enter()
	{
		SettingFirst();

		_owner._AnimationController.Play("atk01_start", WrapMode.Once);

		_detailState = Constants.DetailState.Start;

		// The end effect is allowed again for each new cycle unless UpdateStart aborts.
		_isEndEffect = true;
	}

	public override void Update()
	{
		switch (_detailState)
		{
			case Constants.DetailState.Start:
				UpdateStart();
				break;

			case Constants.DetailState.Loop:
				UpdateAttack();
				break;

			case Constants.DetailState.End:
				UpdateEnd();
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Turns the body about Y toward the target in one step, with no smoothing. Both positions are
	/// flattened before the direction is taken.
	/// </summary>
	protected void MainBodyLookAtTarget()
	{
		if (_targetPos == null)
		{
			return;
		}

		var framVec = GameUtil.GetDirection(GameUtil.FlatVector(_owner._MonsterHandBody.position), GameUtil.FlatVector(_targetPos.Value));
		var addAngle = GameUtil.ContAngle(_owner._MonsterHandBody.forward, framVec);
		// Maps ContAngle's result to a signed turn, so 270 becomes -90 and the body takes the
		// shorter way round.
		if (addAngle > 180.0f)
		{
			addAngle -= 360.0f;
		}

		_owner._MonsterHandBody.rotation *= Quaternion.Euler(new Vector3(0.0f, addAngle, 0.0f));
	}

	/// <summary>
	/// Faces the target each frame until the start animation ends, then switches to the looping
	/// attack.
	/// </summary>
	protected void UpdateStart()
	{
		if (_owner._AnimationController._IsPlaying == false)
		{
			_owner._AnimationController.Play("atk01_loop", WrapMode.Loop);
			_owner.PlayAtkSound();

			if (_atk01StartEffect != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atk01StartEffect.GetHashCode());
				_atk01StartEffect = null;
			}

			_detailState = Constants.DetailState.Loop;
			// Cleared here and set again on the first Loop frame from the target's position.
			_targetPos = null;
			return;
		}

		// If the target is lost before the loop begins, the cycle goes straight to End, and
		// _isEndEffect is cleared so no end effect is spawned.
		if (_owner.CheckTarget() == false)
		{
			_isEndEffect = false;

			CleanTrailEffect();
			_owner._AnimationController.Play("atk01_end", WrapMode.Once);

			_detailState = Constants.DetailState.End;
			return;
		}

		_targetPos = _owner._TargetObject.transform.position;

		MainBodyLookAtTarget();
	}

	protected void UpdateAttack()
	{
		UpdateTrailEffect();
		// Counts down toward the next hit. With a 0.5 s total tick time, one Attack is raised
		// every 0.5 s.
		_curTickTime -= Time.deltaTime;

		if (_owner.CheckTarget() == false)
		{
			CleanTrailEffect();
			_owner._AnimationController.Play("atk01_end", WrapMode.Once);
			_detailState = Constants.DetailState.End;
			return;
		}

		if (_atkzoneLoopParticle != null)
		{
			_targetPos = _atkzoneLoopParticle.transform.position;
		}

		_targetPos = _owner._TargetObject.transform.position;
		MainBodyLookAtTarget();

		if (_curTickTime < 0.0f)
		{
			_curTickTime = _totalTickTime;
			// The Attack branch of OnMessage spreads buffs only while the zone particle exists.
			_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack));
		}
	}

	protected void UpdateTrailEffect()
	{
		if (_atkzoneLoopParticle != null)
		{
			if (_isSetFirstPosition == false)
			{
				// The offset is 0.05 * 0.01 = 0.0005 units above the target's position.
				_atkzoneLoopParticle.transform.position = _owner._TargetObject.transform.position + (Vector3.up * 0.05f * 0.01f);
				_isSetFirstPosition = true;
			}
			else if (_owner._TargetObject != null)
			{
				_atkzoneLoopParticle.transform.position += GameUtil.GetDirection(_atkzoneLoopParticle.transform.position, _owner._TargetObject.transform.position + (Vector3.up * 0.05f * 0.01f)) * Time.deltaTime * _traceSpeed.Value;
			}

			if (_owner._TargetObject != null)
			{
				_atkzoneLoopParticle.transform.position = _owner._TargetObject.transform.position + (Vector3.up * 0.05f * 0.01f);
			}
		}

		if (_atk01LoopEffect != null)
		{
			// Re-aims the beam and stretches it to the current _targetPos every frame.
			ReSizeEffect(_atk01LoopEffect, Vector3.up * 0.0f);
		}
	}

	protected void CleanTrailEffect()
	{
		if (_atk01StartEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atk01StartEffect.GetHashCode());
			_atk01StartEffect = null;
		}

		if (_atkzoneLoopParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_atkzoneLoopParticle.GetHashCode());
			_atkzoneLoopParticle = null;
		}

		if (_atk01LoopEffect != null)
		{
			// Shrinks the beam to half scale and saves its forward before deleting it, so the end
			// effect can reuse that direction.
			ReSizeEffect(_atk01LoopEffect, Vector3.up * 0.0f, scaleRatio: 0.5f);
			_prevFoward = _atk01LoopEffect.transform.forward;
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atk01LoopEffect.GetHashCode());
			_atk01LoopEffect = null;
		}
	}

	protected void UpdateEnd()
	{
		// ContAngle's result is folded into -180..180 below before it is compared with the 3
		// degree tolerance.
		var angle = GameUtil.ContAngle(_owner._MonsterHandBody.forward, _foward);

		if (GameUtil.CustomAbs(angle <= 180.0f ? angle : (angle - 360.0f)) > 3.0f)
		{
			var addAngle = 1.0f;
			if (angle > 180.0f)
			{
				addAngle *= -1.0f;
				angle -= 360.0f;
			}

			// Turns by a share of the remaining angle each frame. For example, 40 degrees at a
			// frame time of 0.02 s and _returnSpeed 5 gives a 4 degree turn this frame.
			_owner._MonsterHandBody.rotation *= Quaternion.Euler(new Vector3(0.0f, angle * Time.deltaTime * _returnSpeed, 0.0f));
		}
		else
		{
			// Within 3 degrees it snaps exactly, which makes the equality test below able to
			// succeed.
			_owner._MonsterHandBody.transform.forward = _foward;
		}

		// Leaves only after the end animation has stopped and the body faces exactly the saved
		// forward.
		if (_owner._AnimationController._IsPlaying == false && _foward == _owner._MonsterHandBody.transform.forward)
		{
			CleanEndEffect();
			_owner.ChangeState(Constants.ObjectState.CommonAttackDelay);
		}
	}

	protected void CleanEndEffect()
	{
		if (_atk01EndEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atk01EndEffect.GetHashCode());
			_atk01EndEffect = null;
		}
	}

	/// <summary>
	/// The length factor is the distance from the effect dummy to the target plus addPos, times
	/// 0.125 * 100. A distance of 2 gives a Y scale of 25, and the whole scale is then multiplied
	/// by scaleRatio.
	/// </summary>
	protected void ReSizeEffect(SimpleEffect effect, Vector3 addPos, bool isSetUp = true, float scaleRatio = 1.0f)
	{
		if (effect == null || _targetPos == null || (_owner == null) || (_owner._EffectDummy == null))
		{
			return;
		}

		const float adonSize = 0.125f;
		float ratio = Vector3.Distance(_targetPos.Value + addPos, _owner._EffectDummy.position);

		if (isSetUp)
		{
			Vector3 targetDirect = _targetPos.Value + addPos - _owner._EffectDummy.position;
			effect.transform.forward = targetDirect.normalized;
		}

		effect._ThisObj.transform.localScale = new Vector3(effect._ThisObj.transform.localScale.x, ratio * adonSize * 100.0f, effect._ThisObj.transform.localScale.z)
												* scaleRatio;

		var arrayPlaneInfo = effect._ThisObj.GetComponentsInChildren<PlaneInfo>();
		for (int i = 0; i < arrayPlaneInfo.Length; ++i)
		{
			// The texture's Y tiling is set from PlaneInfo.y times the same length factor, so the
			// texture stays in step with the stretch.
			arrayPlaneInfo[i].renderer.material.mainTextureScale = new Vector2(arrayPlaneInfo[i].renderer.material.mainTextureScale.x,
				arrayPlaneInfo[i].y * ratio * adonSize * 100.0f);
		}
	}

	public override void Leave()
	{
		CleanTrailEffect();
		CleanEndEffect();

		_targetPos = null;
		_isSetFirstPosition = false;

		_curTickTime = 0;

		_prevFoward = new Vector3(0.0f, 0.0f, 0.0f);
		// With None, Update's switch does nothing until the next Enter sets Start.
		_detailState = Constants.DetailState.None;
	}

	/// <summary>
	/// Returns true only when a branch actually acted on the event.
	/// </summary>
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		bool isReceiveMessage = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				var aniEvent = evt as AnimationEvent;

				switch (aniEvent._AniEventType)
				{
					case AnimationEventType.Attack:
						if (_atkzoneLoopParticle != null)
						{
							// Each hit gets its own copy of the cached buff list, and the buffs
							// are spread around the zone particle's position.
							var buffEvents = GameUtil.CloneBuffList(_buffEvents);
							_owner.SetSendBuffEvents(buffEvents);

							var getObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, _atkzoneLoopParticle.transform.position);
							// In a Field scene, a hit that includes the hero is reported to the
							// mission manager as a Trap mission event.
							if (getObjects.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
							{
								if (getObjects.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot))
								{
									SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
								}
							}

							isReceiveMessage = true;
						}
						break;

					case AnimationEventType.SpawnParticle:
					{
						switch (aniEvent._KeyName.ToLower())
						{
							case "atkzone_loop":
								// Only the first spawn event creates the particle. It starts far
								// off at -1000 on every axis and is moved to the target by
								// UpdateTrailEffect right away.
								if (_atkzoneLoopParticle == null)
								{
									_atkzoneLoopParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()),
										"AssetBundleCacheAutoDelete", Vector3.one * -1000.0f);

									UpdateTrailEffect();
									isReceiveMessage = true;
								}
								break;

							default:
								break;
						}
					}
						break;

					case AnimationEventType.SpawnEffect:
					{
						switch (aniEvent._KeyName.ToLower())
						{
							case "effect01_start":
								if (_atk01StartEffect == null)
								{
									_atk01StartEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()),
										"AssetBundleCacheAutoDelete",
										_owner._EffectDummy);

									ReSizeEffect(_atk01StartEffect, Vector3.up * 1.5f * 0.01f);

									isReceiveMessage = true;
								}
								break;

							case "effect01_loop":
								if (_atk01LoopEffect == null)
								{
									_atk01LoopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()),
										"AssetBundleCacheAutoDelete",
										_owner._EffectDummy);

									ReSizeEffect(_atk01LoopEffect, Vector3.up * 0.0f);

									isReceiveMessage = true;
								}
								break;

							case "effect01_end":
								if (_atk01EndEffect == null && _isEndEffect)
								{
									_atk01EndEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()),
										"AssetBundleCacheAutoDelete",
										_owner._EffectDummy);

									// The end effect takes the saved beam direction, and isSetUp
									// false below keeps ReSizeEffect from re-aiming it.
									_atk01EndEffect.transform.forward = _prevFoward;

									ReSizeEffect(_atk01EndEffect, Vector3.up * 1.5f * 0.01f, isSetUp: false, scaleRatio: 0.5f);
									isReceiveMessage = true;
								}
								break;

							default:
								break;
						}
					}
						break;

					default:
						break;
				}
				break;
			}

			default:
				break;
		}

		return isReceiveMessage;
	}

#endregion // State Method
}
