/*
 * Runs skill 4, which ends in the monster's own death. It plays a start animation, then a looped
 * animation with an effect for 1.5 seconds, then an end animation, and finally forces the state to
 * ActorDie. Attack animation events send cloned buff events, and sound events are played.
 * DieProcess handles death bookkeeping: it stops movement, finishes buffs of one code, removes
 * navmesh avoidance, removes the HP bar and elite effect, grants field drops and experience, and
 * resets aggro.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 마그마 엘리멘탈 스킬4 State
/// </summary>
public class MagmaElementalSkillAction4State : MonsterSkillStateBase 
{
	protected enum State
	{
		/// <summary>
		/// The state is set to None after the die transition, so Update runs no further step.
		/// </summary>
		None,
		Start,
		Loop,
		End,
	}
	
	protected State _state;

	/// <summary>
	/// Duration in seconds of the loop step before the end animation starts.
	/// </summary>
	protected float _maxRunTime = 1.5f;
	protected float _runTime;
	protected SimpleEffect _loopEffect;
	protected SimpleEffect _endEffect;

	public MagmaElementalSkillAction4State(MonsterRootBase owner) : base (owner)
	{
	}
	
	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName (4);
	}

	public override void Enter ()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		_state = State.Start;
		_owner._AnimationController.Play(GetSkillAnimationName () + "_start", WrapMode.Once, false);
		_runTime = 0f;
	}

	/// <summary>
	/// 사망 이벤트
	/// </summary>
	public void DieProcess()
	{
		_owner._MoveController.Stop();
		_owner._MoveController.StopOutsideForceMoveID(-1);


		// 버프 종료 처리
		List<Buff> tmpBuffList = _owner.GetBuffs(330130010);
		// Buffs of the given code are only flagged finished, not removed here.
		for (int i = 0; i < tmpBuffList.Count; ++i)
		{
			tmpBuffList[i]._IsFinished = true;
		}		
		
		if (_owner._NavAgentController != null)
		{
			// A zero radius with no obstacle avoidance keeps the dying body from pushing other
			// navmesh agents.
			_owner._NavAgentController.radius = 0f;
			_owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}

		SingletonGameObjectBase<ObjectManager>.Instance.DieObject( _owner._UniqueCode );
		_owner.DestroyHpBar();
		
		// 정예 몬스터 이펙트가 있다면 이펙트 제거
		if( _owner._eliteEffect != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _owner._eliteEffect.GetHashCode(), 0f );
			_owner._eliteEffect = null;
		}
		
		
		// 멈캥이 상태 이상 처리.
		if( _owner._TempEvent != null && _owner._TempEvent._BuffCode == 330130005 ) // STUN_YEGU_PHASE05
		{
			// The ratio is the buff value divided by knockback resistance. It is applied only when
			// resistance is above 1 and the ratio is at least 1; for example, a value of 6 against
			// a resistance of 3 gives 2. The event is cleared either way.
			if (_owner._KnockBackResistance > 1f)
			{
				float groggyRatio = _owner._TempEvent._BuffValue / _owner._KnockBackResistance;
				if (groggyRatio >= 1f)
				{
					_owner._AnimationMoving.SetAnyRatio( groggyRatio );
				}
			}
			_owner._TempEvent = null;
		}
		
		
		// 필드에서만 이루어지는 보상 처리
		if( _owner._IsMinion == false &&
			SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field )
		{
			SingletonGameObjectBase<ItemDropManager>.Instance.Drop( _owner, Drop.DropOption.All, false );

			if( SingletonGameObjectBase<StageManager>.Instance._IsHardMode )
			{
				SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( _owner, LevelType.Paragon );
			}
			else
			{
				SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( _owner, LevelType.Normal );	
			}
		}
		
		// 처리 완료후 어그로 리셋
		SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro( _owner );
	}

	public override void Leave ()
	{
		base.Leave ();
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop( false );
		DeleteLoopEffect();
		DeleteEndEffect();
	}

	protected void UpdateStart()
	{
		if (_owner._AnimationController._IsPlaying == false)
		{
			_state = State.Loop;
			_loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_04_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
			_owner._AnimationController.Play(GetSkillAnimationName () + "_loop", WrapMode.Loop, false);
		}
	}
	
	protected void UpdateLoop()
	{
		// The loop ends on the first frame after accumulated time passes 1.5 seconds.
		if (_runTime > _maxRunTime)
		{
			ChangeEndState();
		}
		else
		{
			_runTime += Time.deltaTime;
		}
	}
	
	protected void ChangeEndState()
	{
		_state = State.End;
		DeleteLoopEffect();
		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_04_end"), "AssetBundleCacheAutoDelete", _owner.transform);
		_owner._AnimationController.Play(GetSkillAnimationName () + "_end", WrapMode.Once, false);
	}
	
	protected void UpdateEnd()
	{
		bool isPlaying = _owner._AnimationController._IsPlaying;
		if(!isPlaying)
		{
			DeleteLoopEffect();

			// The navmesh agent is disabled before the switch to the die state.
			_owner._NavAgentController.enabled = false;
			_state = State.None;

			_owner.ChangeState( Constants.ObjectState.ActorDie, true, true);
		}
	}

	public override void Update ()
	{
		UpdateTargetDelay ();
		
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
			case AnimationEventType.PlaySound:
				_owner._ObjectAudioController.PlaySound(aniEvt);
				isProcessed = true;
				break;
			case AnimationEventType.Attack:
			{
				List<BuffEvent> clonedBuffEvtList = GameUtil.CloneBuffList( _BuffEvents );
				_owner.SetSendBuffEvents(clonedBuffEvtList);
				// Unlike skills 1 and 3, no origin position is passed to the distribution call
				// here.
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvtList );
				isProcessed = true;
			}break;
			}
		break;
		}
		if( isProcessed == true )
		{
			return true;
		}
		return base.OnMessage (senderObj, evt);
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
			// The second argument is 1 here, while every other effect deletion in these states
			// passes 0.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode(), 1f);
			_endEffect = null;
		}
	}
}
