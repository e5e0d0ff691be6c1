/*
 * Runs the Drake's breath attack as three phases: a start animation, a looping animation and an
 * end animation. During the loop the owner turns toward its target and deals damage at a fixed
 * interval. After the end animation it moves to attack delay. Breath length and tick interval are
 * read from the data table through the monster's skill-3 code. Attack events spread buffs from the
 * head position along the owner's forward direction. Particle events attach start, loop and end
 * particles to the head and drop any floor plane onto the ground below the owner.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

/// <summary>
/// 드레이크 기술3 : 브레스
/// </summary>
public class DrakeSkillAction3State : MonsterSkillStateBase
{
	#region 변수
	protected enum State
	{
		Start,
		Loop,
		End,
	}

    /// <summary>
    /// Current breath phase; Update dispatches on it and StartSkillAnimation resets it to Start.
    /// </summary>
    protected State _state;
	
	/// <summary>
	/// 키고있는 시간
	/// </summary>
	protected float _curBreathTime;
	
	/// <summary>
	/// 브레스가 최대 몇초 동안 나오는지
	/// </summary>
	protected float? _maxBreathTime = null;
	
    #region Effect (direction)
	/// <summary>
	/// Cached head bone. It is the spawn point for particles and the origin of damage.
	/// </summary>
	protected Transform _headTrans;
    protected SimpleParticle _startParticle;
    protected SimpleParticle _loopParticle;
    protected SimpleParticle _endParticle;
    #endregion direction

    #region Damage
	/// <summary>
	/// The 0.1 default is overwritten from proj_tic on the first StartSkillAnimation.
	/// </summary>
	protected float _attackTime = 0.1f;   // 공격을 주는 간격
	/// <summary>
	/// Countdown to the next damage tick; each time it reaches zero or below it is refilled with
	/// _attackTime.
	/// </summary>
	protected float _curatkTime;
    protected Vector3 _floorRotation = new Vector3(359.4624f, 359.9964f, 0.004256693f);
    protected Vector3 _floorScale = Vector3.one * 0.03f;
    #endregion Damage

    #endregion 변수
	
	#region 오버라이딩 함수
	public DrakeSkillAction3State(MonsterRootBase owner) : base(owner)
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
		// The null check makes the table lookups run once per state instance. Later casts reuse
		// the first values read.
		if(_maxBreathTime == null)
		{
			int skillCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill3_code");
			_maxBreathTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "proj_lifevalue");
			_attackTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "proj_tic");
			// With a tick of zero or less, _curatkTime would be refilled to that value and fire on
			// every frame, so 0.2 s is used instead.
			if(_attackTime <= 0.0f)
			{
				_attackTime = 0.2f;
			}
		}
		
		if(_headTrans == null)
		{
			_headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
		}
		
		// Without a target, the state hands off to next-action thinking before any phase starts.
		if( null == _owner._TargetObject )
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink,true);
			return;
		}
		
		_state = State.Start;
		
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
		_owner._TargetPosition = _owner._TargetObject.transform.position;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start", XWrapMode.Once, false);
		
		// Zeroing _curatkTime makes the first Loop frame fire a damage tick at once, because the
		// countdown goes negative straight away.
		_curBreathTime = 0.0f;
		_curatkTime = 0.0f;
		
		// 공격중에는 플레이어위치를 보면안되! 왜냐면 브레스 발사하는 방향이 변하기때문에!
		_owner._IsLookAttacker = false;
	}
	
	protected void UpdateStart()
	{
	    // When the one-shot start clip finishes, the start particle is removed and the loop clip
	    // plays.
	    if(false == _owner._AnimationController._IsPlaying)
	    {
            CleanStartStateEffect();
			
			_state = State.Loop;
            _owner._AnimationController.Play(GetSkillAnimationName() + "_loop",XWrapMode.Loop,false);
	    }
	}
	
	protected void UpdateLoop()
	{
		// Example: with proj_lifevalue 3 and proj_tic 0.2, the loop runs for about 3 s of frame
		// time and fires about 15 ticks, at roughly 0, 0.2, 0.4 s and so on.
		if(_curBreathTime >= _maxBreathTime.Value)
		{
			// 최대 시간 이상 브레스를 치면 브레스 끝내자.
            CleanLoopStateEffect();
			ChangeEndState();
			return;
		}
		
        _curBreathTime += Time.deltaTime;
		_curatkTime -= Time.deltaTime;
        _owner.RotationTrace(_owner._TargetObject, 48.5f);
		if(_curatkTime <= 0)
		{
			_curatkTime = _attackTime;
			// Each tick posts a synthetic Attack animation event to the owner. It is the same
			// event type that OnMessage handles by spreading buffs.
			_owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack));
		}
	}
	
	protected void ChangeEndState()
	{
		_state = State.End;
        _owner._AnimationController.Play(GetSkillAnimationName() + "_end", XWrapMode.Once, false);
	}
	
	protected void UpdateEnd()
	{
        // The owner goes to attack delay only after the one-shot end clip has stopped playing.
        if(false == _owner._AnimationController._IsPlaying)
        {
            CleanEndStateEffect();
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay,true);
        }
	}
	
	public override void Update()
	{
		// 액션전 타겟을 바라보는 딜레이 섹션
		UpdateTargetDelay();
		
		if(_checkStartDelay == true)
		{
			// While the base start delay is active, the breath phases do not advance.
			UpdateDelay();
			return;
		}
		
		
		switch(_state)
		{
		case State.Start:
			UpdateStart();
			break;
		case State.Loop:
			UpdateLoop();
			break;
		case State.End:
			UpdateEnd();
			break;
		}
	}
	
    protected void CleanStartStateEffect()
    {
        if(null != _startParticle)
        {
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_startParticle.GetHashCode());
            _startParticle = null;
        }
    }
    
	protected void CleanLoopStateEffect()
    {
        if(null != _loopParticle)
        {
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_loopParticle.GetHashCode());
            _loopParticle = null;
        }
    }
    
    protected void CleanEndStateEffect()
	{
		if(null != _endParticle)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_endParticle.GetHashCode());
			_endParticle = null;
		}
	}
    
	/// <summary>
	/// Removes any particles still alive from every phase and stops movement. It also turns
	/// attacker-looking back on, since StartSkillAnimation switched it off.
	/// </summary>
	public override void Leave()
	{
		base.Leave();
		
        CleanStartStateEffect();
        CleanLoopStateEffect();
        CleanEndStateEffect();
		
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
		_owner._IsLookAttacker = true;
	}
	
	/// <summary>
	/// Handled events return true. Unhandled ones, including unknown particle key names, fall
	/// through to the base OnMessage.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isContinue = false;
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch(aniEvent._AniEventType)
				{
				case AnimationEventType.Attack:
					{
                        // A new list from CloneBuffList is built and handed out on every tick.
                        List<BuffEvent> buffs = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents(buffs);
						// The buff origin combines the head's x and z with the owner's own y, so
						// the origin sits at ground height under the head.
						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs, new Vector3(_headTrans.position.x,_owner.transform.position.y,_headTrans.position.z), _owner.transform.forward);
						
						isContinue = true;
					}	break;
				case AnimationEventType.SpawnParticle:
					{
						switch(aniEvent._KeyName)
						{						
                        case "3_fire_start":
							{
								_startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()), "AssetBundleNoCache", _headTrans);
                                
								if(null != _startParticle)
								{
									Transform effectFloor = GameUtil.FindTransformByName(_startParticle.transform, "plane_floor");
									
									if(null != effectFloor)
									{
										SetFloorTrans(effectFloor);
									}
								}
								
								isContinue = true;
							}	break;
						case "3_fire":
							{
								// Only one loop particle is created; repeated 3_fire events during
								// the loop keep the existing one.
								if(null == _loopParticle)
								{
									_loopParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()), "AssetBundleNoCache", _headTrans);
									
									if(null != _loopParticle)
									{
										Transform effectFloor = GameUtil.FindTransformByName(_loopParticle.transform, "plane_floor");
										
										if(null != effectFloor)
										{
											SetFloorTrans(effectFloor);
										}
									}
									
								}
								
								isContinue = true;
							}	break;
						case "3_fire_end":
							{
								_endParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _headTrans);
								isContinue = true;
							}	break;
						}
					}	break;
				}
			}	break;
		}
		
		if(isContinue)
		{
			return true;
		}
		
		return base.OnMessage(senderObj, evt);
	}
	
	/// <summary>
	/// Rotates and scales the floor plane, then casts a ray from 0.1 above the owner down to 0.2 on
	/// the FieldBottom layer. Example: owner at y 5 with ground at y 4.95 gives a hit, and the
	/// plane goes to 4.88. If the ground is at 4.8 there is no hit, and the plane goes to 4.93,
	/// 0.07 below the owner.
	/// </summary>
	protected void SetFloorTrans(Transform trans)
	{
		trans.rotation = Quaternion.Euler(_floorRotation);
		trans.localScale = _floorScale;
		
        RaycastHit hit;
		if(Physics.Raycast(_owner.transform.position + Vector3.up * 0.1f, Vector3.down, out hit, 0.2f, 1 << LayerMask.NameToLayer("FieldBottom")))
		{
			trans.position = hit.point + new Vector3(0,-0.07f,0);
		}
		else
		{
			trans.position = _owner.transform.position + new Vector3(0,-0.07f,0);
		}
	}
	#endregion 오버라이딩 함수
}
