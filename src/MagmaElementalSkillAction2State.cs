/*
 * Runs skill 2 as a charge. After the start animation, the monster moves straight along its facing
 * at eight times its run speed while a looped animation plays. It then plays an end animation and
 * hands over to the attack delay state. The charge stops after more than 2 seconds, beyond a
 * distance taken from the skill's projectile data, or after more than 1 second without moving.
 * Contact damage comes from a body attack helper, only between "bodystart" and "bodyend" animation
 * events.
 */
using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 스킬2 State
/// </summary>
public class MagmaElementalSkillAction2State : MonsterSkillStateBase 
{
	protected enum State
	{
		Start,
		Loop,
		End,
	}
	
	protected State _state;

	/// <summary>
	/// Upper limit in seconds on the loop step; the distance and stall checks can end the charge
	/// sooner.
	/// </summary>
	protected float _maxRunTime = 2f;
	/// <summary>
	/// Multiplier on the owner's run speed during the loop step.
	/// </summary>
	protected float _runSpeedRatio = 8f;
	protected float _runTime;
	protected SimpleEffect _startEffect;
	protected SimpleEffect _loopEffect;
	protected SimpleEffect _endEffect;

	protected float _attackTime = 0.1f;
	protected float _curatkTime;
	protected Vector3? _prevPos;
	protected float _stayTime;
	protected float _oriRadius;
	protected BodyAttackHelper _bodyAttackHelper;
	protected bool _isBodyAttack; // bodystart / bodyend 사이에 true
	protected float _dist;
	protected Vector3 _startPos;

	public MagmaElementalSkillAction2State(MonsterRootBase owner) : base (owner)
	{
	}
	
	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName (2);
	}
	
	public override void Enter ()
	{
		// The helper is created on the first entry and reused afterward; Leave only resets it.
		if (_bodyAttackHelper == null)
			_bodyAttackHelper = new BodyAttackHelper (_owner, _BuffEvents, true);
		
		int projCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
		// The table value is scaled by 0.01, so a proj_lifevalue of 50 gives a charge distance of
		// 0.5. Zero or negative results fall back to 0.07 below.
		_dist = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(projCode, "proj_lifevalue") * 0.01f;

		if(_dist <= 0f)
		{
			_dist = 0.07f;
		}

		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_02_start"), "AssetBundleCacheAutoDelete", _owner.transform);
		// Reparenting under the effect manager's object leaves the start effect where it spawned
		// instead of following the monster.
		_startEffect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;
		_state = State.Start;
		_owner._AnimationController.Play(GetSkillAnimationName () + "_start", WrapMode.Once, false);
		_runTime = 0f;
		_curatkTime = 0f;
	}
	
	/// <summary>
	/// Targets the delay after action.
	/// 스킬 Action 애니메이션 정지 상태에서 호출
	/// 해당 함수 호출 후 시작 이팩트 시작 후 딜레이가 남아 있다면 업데이트 문으로 넘어간다.
	/// </summary>
	public override void TargetDelayAfterAction()
	{
		if (_owner._TargetObject != null)
		{
			_owner._TargetPosition = _owner._TargetObject.transform.position;		
			
			// The charge later runs along the owner's forward vector, so facing the target here
			// sets the charge direction.
			_owner.transform.LookAt(_owner._TargetObject.transform);
		}
		
		base.TargetDelayAfterAction();
	}
	
	protected void UpdateStart()
	{
		if (_owner._AnimationController._IsPlaying == false)
		{
			DeleteStartEffect();
			_state = State.Loop;
			_prevPos = _owner.transform.position;
			_startPos = _owner.transform.position;
			_loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_02_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
			_owner._AnimationController.Play(GetSkillAnimationName () + "_loop", WrapMode.Loop, false);
		}
	}

	protected void UpdateLoop()
	{
		// Straight-line distance from the position where the loop began, compared with the table
		// distance.
		float dist = Vector3.Distance (_startPos, _owner.transform.position);
		if (_runTime > _maxRunTime || dist > _dist)
		{
			DeleteLoopEffect();
			ChangeEndState();
		}
		else
		{
			_runTime += Time.deltaTime;
			_curatkTime -= Time.deltaTime;
		
			// 다음 위치로의 이동거리 체크
			if (_prevPos.HasValue && Vector3.Distance (_prevPos.Value, _owner.transform.position) <= 0.001f)
			{
				_stayTime += Time.deltaTime;
				// 정해진 시간 이상으로 움직이지 않는 경우 종료
				if (_stayTime > 1f)
				{
					DeleteLoopEffect();
					ChangeEndState();
				}
			}
			else
			{
				_stayTime = 0f;
			}
			_prevPos = _owner.transform.position;

			
			// Step length is forward × run speed × 8 × frame time. With a run speed of 0.01 and a
			// 0.02 s frame, that is 0.0016 per frame.
			_owner._MoveController.Move(_owner.transform.forward * _owner._RunSpeed * _runSpeedRatio * Time.deltaTime);
		}
	}

	protected void ChangeEndState()
	{
		_state = State.End;
		// The loop effect is removed here as well, so every path into the End step clears it.
		DeleteLoopEffect();
		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_02_end"), "AssetBundleCacheAutoDelete", _owner.transform);
		_owner._AnimationController.Play(GetSkillAnimationName () + "_end", WrapMode.Once, false);
	}

	protected void DeleteStartEffect()
	{
		if( _startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode(), 0f);
			_startEffect = null;
		}
	}
	protected void DeleteLoopEffect()
	{
		if( _loopEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode(), 0f);
			_loopEffect = null;
		}
	}
	protected void DeleteEndEffect()
	{
		if( _endEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode(), 0f);
			_endEffect = null;
		}
	}

	/// <summary>
	/// 갈 위치 계산
	/// </summary>
	Vector3 GetMoveDestPos()
	{
		Vector3 worldDir = _owner.transform.forward;
		float fTotalDist = 0.03f;
		float fCurDist = 0f;
		float fIntervalDist = 0.0005f;
		Vector3 lastValidPos = _owner.transform.position + (_owner.transform.forward * fTotalDist);
		while(fCurDist <= fTotalDist)
		{
			fCurDist += fIntervalDist;
			Vector3 checkPos = _owner.transform.position + (worldDir * fCurDist);
			NavMeshHit navHit;
			if( NavMesh.SamplePosition(checkPos, out navHit, fIntervalDist, -1 ) )
			{
				lastValidPos = navHit.position;
			}
		}
		return lastValidPos;
	}

	protected void UpdateEnd()
	{
		if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
		}
	}
	
	public override void Update ()
	{
		UpdateTargetDelay ();
		
		// While the base class reports a start delay, only the delay advances and the charge steps
		// wait.
		if (_checkStartDelay)
		{
			UpdateDelay();
			return;
		}
		
		switch (_state)
		{
		case State.Start:	UpdateStart();		break;
		case State.Loop:	UpdateLoop();		break;
		case State.End:		UpdateEnd();		break;
		}

		// Body attack checks run every frame after the step update, but only while the
		// animation-event flag is on.
		if (_isBodyAttack == true &&
		    _bodyAttackHelper != null )
		{
			_bodyAttackHelper.ManualUpdate();
			_bodyAttackHelper.AutoAttack();
		}
	}
	
	public override void Leave ()
	{
		base.Leave();
		DeleteStartEffect();
		DeleteLoopEffect();
		DeleteEndEffect();
		// Leave stops movement, clears all three effects and resets stall tracking and the body
		// attack flag, so the next entry starts fresh.
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
		_prevPos = null;
		_stayTime = 0f;
		if (_bodyAttackHelper != null)
		{
			_bodyAttackHelper.Reset();
		}
		_isBodyAttack = false;
	}	

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProcessed = false;
		switch( evt._commonEventType )
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvt = evt as AnimationEvent;
			switch( aniEvt._AniEventType )
			{

			case AnimationEventType.Other:
				// Key names are lowered before comparison, so "BodyStart" matches "bodystart".
				switch( aniEvt._KeyName.ToLower() )
				{
				case "bodystart":
					_isBodyAttack = true;
					break;
				case "bodyend":
					_isBodyAttack = false;
					break;
				}
				break;
			// EndAni is consumed here and never reaches the base handler. The End step ends the
			// skill when the animation stops playing.
			case AnimationEventType.EndAni:
				isProcessed = true;
				break;
			}
		break;
		}
		if( isProcessed == true )
		{
			return true;
		}
		return base.OnMessage (senderObj, evt);
	}
}
