/*
 * Runs one step of the archer's manual basic-attack combo. Enter turns the archer toward a target
 * and stops movement. It sets the combo count to 1 unless told to keep it, plays the clip
 * "attack_NNN" at attack speed, and opens the combo input window around the end of the clip.
 * Update counts the clip time down and, once it runs out, switches to the auto or manual
 * attack-delay state. OnMessage turns fire input into a queued next attack and other action codes
 * into skill use. It also turns animation events into arrow projectiles, visibility of the held
 * arrow, and the shooting effect. Leave undoes what Enter and the events set up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


//********************************************************************************
// 틀-궁수용 인게임 사용자 플레이어 기본공격 상태 클래스
//********************************************************************************
public class UserArcherAttackState : UserPlayerAttackState
{
	#region Member Variables
	/// <summary>
	/// Seconds left in the current clip, taken from the return value of AnimationController.Play.
	/// The state ends when this reaches zero or less.
	/// </summary>
	protected float _attackAniTime = 0.0f;
	protected bool  _isSpasticity = false;

	/// <summary>
	/// The owner as a UserArcher, so archer-only members such as arrow objects and combo allow
	/// times can be reached.
	/// </summary>
	protected UserArcher _archerRoot;
	/// <summary>
	/// Set by the "shootingeffect" spawn event. Leave deletes it unless the key-4 shot fired first.
	/// </summary>
	protected SimpleEffect _shootingEffect = null;
	/// <summary>
	/// Set once the Attack event with _KeyIndex 4 fires. It decides whether Leave keeps the
	/// shooting effect.
	/// </summary>
	protected bool _isShooting;

	//화살모드를 위해 시연
	protected Transform _leftHandTrans = null;

	/// <summary>
	/// Guard so AddAttackCount(1) runs only once per entry, even when one clip fires several Attack
	/// events.
	/// </summary>
	protected bool _isAttackCount;

	//카운트 초기화
	protected bool _isResetCount = true;

	/// <summary>
	/// -1 means nothing is saved. Any other value is the NavMesh avoidance priority to restore in
	/// Leave.
	/// </summary>
	protected int _orgAvoidancePriority = -1;
	#endregion //Member Variables

	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherAttackState(Player owner) : base(owner)
	{
		_archerRoot = owner.GetComponent<UserArcher>();
	}

	//********************************************************************************
	// 초기화
	//********************************************************************************
	protected void ResetValue()
	{
		// Clears the per-swing flags. Enter calls this after it reads _isResetCount, so a value
		// passed through SetActionValue applies to exactly one entry before it goes back to true.
		_owner._isNextAttack = false;	
		_attackAniTime = 0.0f;	
		_isSpasticity = false; 
		_isResetCount = true;
		_isAttackCount = true;
	}

	/// <summary>
	/// Only args[0] is read, and only when it is a bool. Passing false keeps _CurAttackCount, so
	/// the next clip continues the combo instead of restarting at 1.
	/// </summary>
	public override	void	SetActionValue(params System.Object[] args)
	{
		if(args[0] is bool)
		{
			_isResetCount = (bool)args[0];
		}
	}
	#endregion //Constructor & Destructor

	#region Actor State Method
	//********************************************************************************
	// 상태 진입
	//********************************************************************************
	public override void Enter()
	{
		base.Enter();

		// The left-hand transform is looked up once and cached for later entries. If it is not
		// found, it stays null, a later entry searches again, and projectiles use the fallback
		// origin.
		if(_leftHandTrans == null)
		{
			_leftHandTrans = GameUtil.FindTransformByName(_archerRoot.transform, "weapon_l");
		}
		
		// Replaces the selected target only when CorrectPlayerAngle returns one; otherwise the
		// earlier selection is kept.
		GameUtil.PositionInfo positionInfo = _archerRoot.CorrectPlayerAngle();
		if( positionInfo != null && positionInfo._selectObj != null)
		{
			_selectObject = positionInfo._selectObj;
		}

		RotateSelectObj();

		// Stops movement so the attack clip plays in place.
		_archerRoot._MoveController.Stop();

		// Must run before ResetValue, which sets _isResetCount back to true.
		if(_isResetCount)
		{
			_archerRoot._CurAttackCount = 1;
		}

		//동작시간 재생성
		ResetValue();

		// The count is formatted with three digits, so count 2 plays "attack_002".
		_attackAniTime = _archerRoot._AnimationController.Play( "attack_" + _archerRoot._CurAttackCount.ToString("000"), _archerRoot._AtkSpeed);
		// Both bounds come from the clip time. For example, a clip of 1.0 with a before-allow of
		// 0.3 and an after-allow of 0.2 passes 0.7 and 1.2.
		SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(_attackAniTime - _archerRoot._beforeComboAllowTime, _attackAniTime + _archerRoot._afterComboAllowTime);

		// The same end bound (clip time plus after-allow) is given to the owner's next-combo
		// timing, which IsEnabledNextCombo checks later.
		_owner.SetNextComboTime(_attackAniTime + _archerRoot._afterComboAllowTime);

		_isShooting = false;

		// Only the final combo step gets super armor and an avoidance priority of 5. The original
		// priority is saved so Leave can restore it.
		if( _owner._CurAttackCount == _owner._MaxAttackCount)
		{
			_archerRoot.SetSuperArmor(true);
			_orgAvoidancePriority = _archerRoot._NavAgentController._Agent.avoidancePriority;
			_archerRoot._NavAgentController._Agent.avoidancePriority = 5;
		}
	}

	//********************************************************************************
	// 상태 업데이트
	//********************************************************************************
	public override void Update()
	{
		base.Update();

		// Keeps facing the selected target on every frame of the attack.
		RotateSelectObj();

		if(_attackAniTime > 0.0f)		//공격 동작 진행시간
		{	
			// Frozen animation, as in hit-stop or spasticity, pauses the countdown so the state
			// does not end before the clip does.
			if( _archerRoot._AnimationController.GetAnimaionSpeed() > 0.0f )
			{
				_attackAniTime -= Time.deltaTime;
			}
		}
		//애니시간이지났으면 멈추기
		else
		{
			// The auto-play type is read when the clip ends, so a mode switch during the swing
			// decides which delay state follows.
			if(SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
			{
				_archerRoot.ChangeState(Constants.ObjectState.AutoPlayerAttackDelay);
			}
			else
			{
				_archerRoot.ChangeState(Constants.ObjectState.ActorAttackDelay);
			}
		}
	}


	//********************************************************************************
	// 메시지 처리
	//********************************************************************************
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		// A null event is rejected without reaching the base handler.
		if(evt == null) return false;

		bool isEventHandled = false;		

		switch(evt._commonEventType)
		{
		// For fire (code 1) outside the combo window, isEventHandled stays false and the event
		// goes to the base handler. Any other code is marked handled even if the skill fails.
		case CommonEventType.InputActionEvent:
			{
				{
					InputActionEvnet inputActionEvent = evt as InputActionEvnet;

					if(inputActionEvent != null)
					{
						//fire는 연속공격처리.
						if(inputActionEvent._actionCode == 1)
						{
							//콤보 인정시간 체크
							if(SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _archerRoot.IsEnabledNextCombo())
							{
								// This only queues the next attack; this method does not start it.
								_owner._isNextAttack = true;
								isEventHandled = true;
							}
						}

						else
						{
							//스킬 사용에 성공하면
							if(_archerRoot.SetUsingSkill(inputActionEvent._actionCode) == true)
							{
								// Clears the swing flags before leaving for the skill state.
								ResetValue();

                                //예외처리. 롤이면 카운트 유지
                                if( (_archerRoot._CurUsingSkill is ArcherRollSkill) == false )
                                {
                                    _archerRoot._CurAttackCount = 1;
                                }

								//스킬 이동상태
								_archerRoot.ChangeState(Constants.ObjectState.ActorSkillAction);
							}

							isEventHandled = true;
						}
					}
				}				
			}
			break;
		case CommonEventType.AnimationEvent:
			{				
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch(aniEvent._AniEventType)
				{
				case AnimationEventType.Attack:
					{
						//일반공격이면 카운트 추가
						if(_isAttackCount)
						{
							_isAttackCount = false;
							_archerRoot.AddAttackCount(1);
						}
						
						//화살 생성
						Proj.ProjectileInfo defaultProjectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, _owner.GetAttackDamage(aniEvent._KeyIndex));						
						Vector3 originPos = new Vector3(0.0f, 0.0f, 0.0f);
						if(_leftHandTrans != null)
						{
							originPos = _leftHandTrans.position;
						}
						else
						{
							// Fallback origin when no left-hand bone exists. With direction
							// (1,0,0), the offset is (0.005, 0.01, 0) from the owner's position.
							originPos = _owner.transform.position + defaultProjectileInfo._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f;
						}

						//버프 체크(해당공격 버프리스트는 action번호에서부터 가져옴. 
						List<BuffEvent> buffEventArray = null;
						int multyValue = 100;
						// Buff lookup id: KeyIndex 1 gives 322999001 + 0 + 100 = 322999101, and
						// KeyIndex 4 gives 322999104. If the table lacks the id, buffEventArray
						// stays null.
						int autoSkillId = 322999001 + aniEvent._KeyIndex-1 + multyValue;
						if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(autoSkillId) == true)
						{
							buffEventArray = GameUtil.GetBuffs(autoSkillId, _owner);
							_owner.SetSendBuffEvents(buffEventArray);
						}

						//발사
						StateMachine<Constants.ObjectState, object> projectileStateMachine = new StateMachine<Constants.ObjectState, object>();						
						projectileStateMachine.AddState(Constants.ObjectState.CommonStart, new ArcherDefaultAttackReadyState(aniEvent._KeyIndex));
						
						//이동중
						projectileStateMachine.AddState(Constants.ObjectState.CommonMove, new ArcherDefaultAttackMoveState(aniEvent._KeyIndex, (int)_shakeCameraMode, buffEventArray));
						
						//스킬끝
						projectileStateMachine.AddState(Constants.ObjectState.CommonEnd, new ArcherDefaultAttackFinishState(aniEvent._KeyIndex));

						Projectile archerAttackProjectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(200963, "AssetBundleCacheAutoDelete", originPos, defaultProjectileInfo, projectileStateMachine);
						if(archerAttackProjectile != null)
						{
							// The archer's tail and effect objects are attached to the new
							// projectile's model with a zero local position and rotation.
							GameObject arrowTailObj = _archerRoot._ResArrowTailObj;
							if(arrowTailObj != null)
							{
								arrowTailObj.transform.parent = archerAttackProjectile._ModelObject.transform;
								arrowTailObj.transform.localPosition =  new Vector3(0.0f, 0.0f, 0.0f);
								arrowTailObj.transform.localRotation = Quaternion.identity;
							}
							GameObject arrowEffectObj = _archerRoot._ResArrowEfObj;
							if(arrowEffectObj != null)
							{
								arrowEffectObj.transform.parent = archerAttackProjectile._ModelObject.transform;
								arrowEffectObj.transform.localPosition =  new Vector3(0.0f, 0.0f, 0.0f);
								arrowEffectObj.transform.localRotation = Quaternion.identity;	
							}
							//방향
							archerAttackProjectile.transform.LookAt(archerAttackProjectile.transform.position + defaultProjectileInfo._MoveDirection);
						}

						//마지막인경우 슈팅모드
						if(aniEvent._KeyIndex == 4)
						{
							_isShooting = true;
							if(_shootingEffect != null && _shootingEffect._RootObject != null)
							{
								_shootingEffect._RootObject.transform.parent = _archerRoot.transform.parent;
							}
						}

						isEventHandled = true;
					}
					break;
				case AnimationEventType.EndAni:
					{
						//종료시 화살표 숨기기		
						_archerRoot._AttachedArrow.SetActive(false);
						isEventHandled = true;
					}	
					break;
				case AnimationEventType.StartAni:
					{
						//시작시 화살표 표시		
						_archerRoot._AttachedArrow.SetActive(true);
						isEventHandled = true;
					}
					break;
				//스킬제스추어 중력받을것처럼 붕떴다가 일정시간후에 Y좌표는 0으로
				case AnimationEventType.Spasticity:
					{
						if(_isSpasticity == true)
						{
							_archerRoot.SpasticityAnimation();
						}
					}
					break;
				case AnimationEventType.SpawnEffect:
					{
						//이펙트 생성						
						if(aniEvent._KeyName.ToLower() == "shootingeffect")
						{
							//슈팅모드 이펙트
							_shootingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk_005"), "AssetBundleCacheAutoDelete", _owner.transform, null);
							_shootingEffect.SetOwner(_owner);
							_shootingEffect.SetAnimationSpeed(_owner._AtkSpeed);
						}
					}
					break;
				}
			}
			break;			
		}
		
		// Anything this state did not handle, including unhandled input, goes on to the base
		// state.
		if(!isEventHandled)
		{
			return base.OnMessage(senderObj, evt);
		}

		return isEventHandled;
	}

	//********************************************************************************
	// 상태 이탈
	//********************************************************************************
	public override void Leave()
	{
		// This flag is what lets UserArcherAttackDelayState call MoveInputProcess, so joystick
		// input takes effect right after the attack.
		_archerRoot.isAttackInputUpdate = true;

		//초기화
		_attackAniTime = 0.0f;

		//위치 멈추기
		_archerRoot._MoveController.Stop();
		_archerRoot._AttachedArrow.SetActive(false);

		//슈팅모드 이펙트 취소
		if(!_isShooting && _shootingEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shootingEffect.GetHashCode());
			_shootingEffect = null;
		}

		_isShooting = false;

		_selectObject = null;

		base.Leave();

		// Restores only when Enter saved a priority on the final step, then marks it unsaved
		// again.
		if( _orgAvoidancePriority != -1 )
		{
			_archerRoot.SetSuperArmor(false);
			_archerRoot._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
			_orgAvoidancePriority = -1;
		}
	}
	#endregion //Actor State Method

}
