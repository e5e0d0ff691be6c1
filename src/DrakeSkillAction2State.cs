/*
 * Runs Drake's charge skill as three steps. Start plays the _start clip while it tracks the
 * target. Loop drives the drake forward at eight times run speed with wave and wind-tail effects.
 * End plays _end and then goes to AttackDelay. The charge stops after 2 s, after a distance read
 * from the data table, or after more than a second without moving. The nav agent radius is zero
 * during the skill and is restored in Leave. Body hits are applied only between the bodystart and
 * bodyend animation events.
 */
using System;
using UnityEngine;
using Constants;
using OBTARIX;

// 드레이크 2번 스킬 : 파도를 내며 돌진
public class DrakeSkillAction2State : MonsterSkillStateBase
{
	/// <summary> 스테이트 종류 </summary>
	protected enum State
	{
		Start,
		Loop,
		End
	}

	protected State _state;                     //< 상태
	protected float _runTime;                   //< 달려온 시간
	/// <summary>
	/// Compared against _runTime before that time is increased.
	/// </summary>
	protected float _maxRunTime = 2.0f;         //< 달리기 최대시간
	/// <summary>
	/// Multiplier on the owner's _RunSpeed during the loop.
	/// </summary>
	protected float _runSpeedRatio = 8.0f;
	protected Transform _pelvisTrans;           //< 본 아버지 트랜스폼
	protected SimpleParticle _startParticle;    //< 시작 파티클
	protected SimpleParticle _waveParticle;     //< 파도치는 파티클
	protected SimpleEffect _windTailEffect;     //< 바람꼬리 이펙트
	protected float _attackTime = 0.1f;
	protected float _curatkTime;
	protected Vector3? _prevPos;
	protected float _stayTime;
	/// <summary>
	/// Radius saved when the skill starts; a value of 0 means Leave has nothing to restore.
	/// </summary>
	protected float _oriRadius;
	protected BodyAttackHelper _bodyAttackHelper;
	/// <summary>
	/// Set by the bodystart and bodyend animation events; gates BodyAttackHelper in Update.
	/// </summary>
	protected bool _isBodyAttack;
	/// <summary>
	/// Maximum charge distance in world units, measured from _startPos.
	/// </summary>
	protected float _dist;
	protected Vector3 _startPos;
	public DrakeSkillAction2State(MonsterRootBase owner)
		: base(owner)
	{
	}

	/// <summary> 스킬 애니메이션 이름 </summary>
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
		// The pelvis bone is looked up once and cached; the wind-tail effect is attached to it.
		if (null == _pelvisTrans)
			_pelvisTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Pelvis");

		// Without a target the skill aborts before the radius is saved, so Leave sees _oriRadius
		// of 0 and leaves the radius alone.
		if (null == _owner._TargetObject)
		{
			_owner.ChangeState(ObjectState.ActorNextActionThink);
			return;
		}

        if (null == _bodyAttackHelper)
            _bodyAttackHelper = new BodyAttackHelper(_owner, _BuffEvents);

		var code = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
		// proj_lifevalue of the skill code is scaled by 0.01, so 5 becomes 0.05; a result of zero
		// or below falls back to 0.07.
		_dist = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "proj_lifevalue") * 0.01f;
		if (0 >= _dist)
			_dist = 0.07f;

		_state = State.Start;
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start");

		_runTime = 0;
		_curatkTime = 0;
		_oriRadius = _owner._NavAgentController.radius;
		// Leave restores the saved radius only if it was greater than zero.
		_owner._NavAgentController.radius = 0.0f;
	}

	/// <summary> 시작 업데이트 </summary>
	protected void UpdateStart()
	{
        // The target position is refreshed every frame of the wind-up.
        if (null != _owner._TargetObject)
            _owner._TargetPosition = _owner._TargetObject.transform.position;

		if (false == _owner._AnimationController._IsPlaying)
		{
			_state = State.Loop;
			// Both the distance limit and the stall check measure from the position at the start
			// of the loop.
			_prevPos = _owner.transform.position;
			_startPos = _owner.transform.position;
			_owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
			
			// The guards create each effect once per charge; CleanLoopStateEffect nulls them, so
			// the next cast creates new ones.
			if (null == _waveParticle)
				_waveParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("2_wave"), "AssetBundleCacheAutoDelete", _owner.transform);

			//메쉬가 붙어 있어 회전시 같이 넘어가서 바람꼬리를 골반에 붙임 회전축 잡기
			if (null == _windTailEffect)
				_windTailEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_windtail"), "AssetBundleCacheAutoDelete", _pelvisTrans);
		}
	}

	/// <summary> 루프 업데이트 </summary>
	protected void UpdateLoop()
	{
	    float dist = Vector3.Distance(_startPos, _owner.transform.position);
		// The limits are checked before this frame's time is added. With _dist 0.05, the charge
		// ends on the first frame the drake is more than 0.05 from _startPos, or once more than 2
		// s have run.
		if (_runTime > _maxRunTime || dist > _dist)
		{
			CleanLoopStateEffect();
			ChangeEndState();
			return;
		}

		_runTime += Time.deltaTime;
		_curatkTime -= Time.deltaTime;

		// _prevPos holds the previous frame's position and is updated after the comparison.
		if (Vector3.Distance(_prevPos.Value, _owner.transform.position) <= 0.001f)
		{
			// Moving 0.001 or less in a frame counts as stalled; more than 1 s of stall in a row
			// ends the charge, and any larger movement resets the count.
			_stayTime += Time.deltaTime;
			if (_stayTime > 1.0f)
			{
				CleanLoopStateEffect();
				ChangeEndState();
			}
		}
		else
		{
			_stayTime = 0.0f;
		}

		_prevPos = _owner.transform.position;

		// Per-frame step is forward × _RunSpeed × 8 × deltaTime: a run speed of 0.01 at 60 fps
		// gives about 0.00133, just above the 0.001 stall threshold.
		_owner._MoveController.Move(_owner.transform.forward * _owner._RunSpeed * _runSpeedRatio * Time.deltaTime);
	}

	/// <summary>
	/// Steps forward in 0.0005 increments up to about 0.03 and samples the nav mesh within one step
	/// of each point, keeping the last hit; with no hit it returns the point 0.03 straight ahead.
	/// </summary>
	private Vector3 GetMoveDestPos()
	{
		var forward = _owner.transform.forward;
		var maxDist = 0.03f;
		var destDist = 0.0f;
		var interval = 0.5f * 0.001f;

		var temp = _owner.transform.position + _owner.transform.forward * maxDist;

		while (destDist <= maxDist)
		{
			destDist += interval;

			var desPos = _owner.transform.position + forward * destDist;
			NavMeshHit outHit;
			if (NavMesh.SamplePosition(desPos, out outHit, interval, NavMesh.AllAreas))
			{
				temp = outHit.position;
			}
		}

		return temp;
	}

	//이펙트 처리를 함수로 했음
	protected void CleanLoopStateEffect()
	{
		if (null != _waveParticle)
		{
			// The particle is deleted by its hash code with zero delay, and the field is nulled so
			// the effect is not deleted twice.
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_waveParticle.GetHashCode(), 0.0f);
			_waveParticle = null;
		}

		if (null != _windTailEffect)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_windTailEffect.GetHashCode());
			_windTailEffect = null;
		}
	}

	/// <summary>
	/// UpdateEnd then waits for the _end clip to stop.
	/// </summary>
	protected void ChangeEndState()
	{
		_state = State.End;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end");
	}

	/// <summary> 엔드 업데이트 </summary>
	protected void UpdateEnd()
	{
		if (false == _owner._AnimationController._IsPlaying)
		{
			_owner.ChangeState(ObjectState.ActorAttackDelay);
		}
	}

	public override void Update()
	{
		// While the base start delay is pending, neither the sub-states nor the body attack run.
		UpdateTargetDelay();
		if (_checkStartDelay)
		{
			UpdateDelay();
			return;
		}
		
		switch (_state)
		{
		case State.Start :
			UpdateStart();
			break;
		case State.Loop :
			UpdateLoop();
			break;
		case State.End :
			UpdateEnd();
			break;
		}

        // The body attack runs after the sub-state update, and only inside the bodystart to
        // bodyend window.
        if (_isBodyAttack && null != _bodyAttackHelper)
        {
            _bodyAttackHelper.ManualUpdate();
            _bodyAttackHelper.AutoAttack();
        }
	}

	public override void Leave()
	{
		// This cleanup runs on every exit, including interruptions: the start particle, loop
		// effects, movement, stall tracking, radius and body attack are all reset.
		base.Leave();

		if (null != _startParticle)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_startParticle.GetHashCode());
			_startParticle = null;
		}

		CleanLoopStateEffect();
		
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);

		_prevPos = null;
		_stayTime = 0.0f;
		if (_oriRadius > 0.0f)
			_owner._NavAgentController.radius = _oriRadius;
		_oriRadius = 0.0f;

        if (null != _bodyAttackHelper)
            _bodyAttackHelper.Reset();

        _isBodyAttack = false;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProcessed = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent animEvent = evt as AnimationEvent;
				switch (animEvent._AniEventType)
				{
                    case AnimationEventType.Other:
                        // Body event keys are compared in lower case, while the SpawnParticle key
                        // below must match "2_start" exactly.
                        switch (animEvent._KeyName.ToLower())
                        {
                            case "bodystart":
                                _isBodyAttack = true;
                                break;
                            case "bodyend":
                                _isBodyAttack = false;
                                break;
                        }
                        break;
					case AnimationEventType.EndAni:
						// EndAni is consumed so the base does not react; the sub-states move on by
						// checking _IsPlaying instead.
						isProcessed = true;
						break;
					case AnimationEventType.SpawnParticle:
						switch (animEvent._KeyName)
						{
							case "2_start":
								{
									_startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
										_owner.GetEffectPathKey(animEvent._KeyName.ToLower()),
										"AssetBundleCacheAutoDelete",
										_owner.transform);
									// Reparenting to the ParticleManager object leaves the start
									// particle where it spawned instead of following the drake.
									_startParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
									isProcessed = true;
								}
								break;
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
