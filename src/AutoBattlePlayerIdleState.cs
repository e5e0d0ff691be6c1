/*
 * Idle state of an auto-battle player that decides each frame what to do next. Update checks, in
 * this order: a reserved skill to fire, manual movement input, the end of a wait before walking
 * the waypoint path, stage completion, and a live existing target. After that it searches for an
 * enemy within sight, and then within twice sight when the position is movable on the path.
 * SetActionValue can set the wait, and Leave restores the 1-second default and clears the wait
 * flag.
 */
using UnityEngine;

/// <summary>
/// 새 캐릭터의 Idle 상태의 오너 액터는 Player Class 입니다.
/// </summary>
public class AutoBattlePlayerIdleState : AutoBattlePlayerStateBase
{
	/// <summary>
	/// Set when nothing is found near a movable path position while the delay is still positive.
	/// Update then counts the delay down.
	/// </summary>
	private bool _moveToWaypointDelay = false;
	/// <summary>
	/// Seconds to stay idle before moving to the next waypoint. A value of 0 or less skips the wait
	/// and moves at once.
	/// </summary>
	private float _moveToWaypointDelayTime = 1f;
	
	//====================================================================================
	// constructor
	//====================================================================================
	public AutoBattlePlayerIdleState(Player owner) : base(owner)
	{
	}
	//====================================================================================
	// Public Methods
	//====================================================================================
	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);
		
		// Only a float first argument replaces the delay. For example, passing 0f makes the
		// empty-area branch of Update move on immediately instead of waiting.
		if (args.Length > 0 && args[0] is float)
		{
			_moveToWaypointDelayTime = (float)args[0];
		}
	}
	//====================================================================================
	private bool CheckAndUseSkill()
	{
		// A reserved skill fires only when both its count and its code are positive. Each
		// successful cast lowers the count by one and clears the code at zero, so a reservation
		// with count 3 is spent after three casts from idle. A rejected code clears the whole
		// reservation.
		if (_owner._ReserveSkillPack._ReserveSkillCount > 0 && _owner._ReserveSkillPack._ReserveSkillCode > 0)
		{
			if (_owner.SetUsingSkill(_owner._ReserveSkillPack._ReserveSkillCode))
			{
				_owner.ResetAutoUseSkillRate();
				
				_owner._ReserveSkillPack._ReserveSkillCount--;
				if (_owner._ReserveSkillPack._ReserveSkillCount <= 0)
				{
					_owner._ReserveSkillPack._ReserveSkillCode = 0;
				}

				_owner.ChangeState(Constants.ObjectState.AutoPlayerSkillAction);
				
				return true;
			}
			else
			{
				_owner._ReserveSkillPack.SetReserveSkill(0, 0);
			}
		}
		
		return false;
	}
	//====================================================================================
	public override void Enter()
	{
		base.Enter();
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), false);
	}
	//====================================================================================
	public override void Leave()
	{
		base.Leave();
		
		// Resets the wait, so the next entry into idle starts from the 1-second default unless
		// SetActionValue overrides it.
		_moveToWaypointDelay = false;
		_moveToWaypointDelayTime = 1f;
		
		// When the owner's character is a FakePartyHero, leaving idle marks its pet skill as
		// initialised.
		FakePartyHero fakeHero = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._UniqueCode) as FakePartyHero;
		if (fakeHero != null)
		{
			if (!fakeHero._initPetSkill)
			{
				fakeHero._initPetSkill = true;
			}
		}
	}
	//====================================================================================
	private bool IsWaitNpc()
	{
		if (_owner is Player)
		{
			Player owner = _owner as Player;
			
			if (owner != null)
			{
				return owner._IsWaitNpc;
			}
		}
		return false;
	}
	//====================================================================================
	public override void Update()
	{
		if (CheckAndUseSkill())
		{
			return;
		}
		
		if (CheckInput())
		{
			return;
		}
		
		// The countdown uses frame time, so a 1 s delay at 60 fps ends after about 60 frames.
		// Until it expires, the rest of Update still runs, and an enemy found during the wait
		// switches to the think state instead. At expiry the state goes back to idle if an NPC
		// wait is pending, and otherwise starts the waypoint move.
		if (_moveToWaypointDelay)
		{
			_moveToWaypointDelayTime -= Time.deltaTime;
			
			if (_moveToWaypointDelayTime <= 0)
			{
				if (IsWaitNpc())
				{
					_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle);
				}
				else
				{
					_owner.ChangeState(Constants.ObjectState.AutoPlayerMoveToWayPoint);
				}
				
				return;
			}
		}
		
		if (CheckStageComplete())
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerEndGame);
			return;
		}

		//이전에 설정한 타겟이 존재하는 경우.
		if (_owner._TargetObject != null && !_owner._TargetObject._IsDie)
		{

			_owner.ChangeState(Constants.ObjectState.AutoPlayerNextActionThink);
			return;
		}
		
		
		// Searches a full 360 degrees within sight. The result overwrites the target, including
		// with null.
		_owner._TargetObject = GameUtil.SearchEnemy(_owner 
		                                            , _owner._NotifySight
		                                            , 360f 
		                                            , false);
		
		if (_owner._TargetObject != null) //타겟을 설정한 경우.
		{
			//타겟 설정
			_owner.SetThreat(_owner._TargetObject, 0, true);
			
			_owner.ChangeState(Constants.ObjectState.AutoPlayerNextActionThink);
		}
		else
		{
			//WayPointList 가 없을 경우
			if (SingletonGameObjectBase<FieldPlayManager>.Instance._autoPlayPathList == null)
			{
				return;
			}
			
			// The wider search at twice the sight range runs only on a movable path position; for
			// example, sight 5 searches out to 10. If it finds nothing, the state either starts
			// the waypoint wait or, with no delay left, moves on at once.
			if(SingletonGameObjectBase<FieldPlayManager>.Instance._autoPlayPathList.CheckMovable(_owner.transform.position))
			{
				ObjectBase findObject = GameUtil.SearchEnemy(_owner
				                                             , _owner._NotifySight * 2f
				                                             , 360f
				                                             , false);
				
				if (findObject == null)
				{
					if (_moveToWaypointDelayTime > 0)
					{
						_moveToWaypointDelay = true;
					}
					else
					{
						if (IsWaitNpc())
						{
							_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle);
						}
						else
						{
							_owner.ChangeState(Constants.ObjectState.AutoPlayerMoveToWayPoint);
						}
					}
				}
				else
				{
					_owner._TargetObject = findObject;
					_owner.SetThreat(_owner._TargetObject, 0, true);
					_owner.ChangeState(Constants.ObjectState.AutoPlayerNextActionThink);
				}
			}
		}
	}
	//====================================================================================
	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		// Unlike the global state, this handler skips the hero and death checks and reports every
		// input event as handled. Its skill change passes no extra argument to ChangeState.
		if (evt._commonEventType == CommonEventType.InputActionEvent)
		{
			InputActionEvnet input = evt as InputActionEvnet;
			if (input._actionCode == 1)
			{
				if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _owner.IsEnabledNextCombo())
				{
					_owner.ChangeState(Constants.ObjectState.AutoPlayerAttack, true, false);
				}
				else
				{
					_owner.ChangeState(Constants.ObjectState.AutoPlayerAttack, true);
				}
			}
			else
			{
				if (_owner._ReserveSkillPack._ReserveSkillCount == 0 && _owner.SetUsingSkill(input._actionCode))
				{
					_owner.ChangeState(Constants.ObjectState.AutoPlayerSkillAction);
				}	
			}
			
			return true;
		}
		
		return false;
	}
	//====================================================================
}
