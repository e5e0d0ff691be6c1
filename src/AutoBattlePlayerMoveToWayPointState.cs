/*
 * Runs an auto-battle player along the field's auto-play path. Enter starts the run animation and
 * run speed, clears the threat list, builds a fresh target list through CalculateDestination and
 * starts a position check. Each Update gives priority to stage completion, manual input and any
 * enemy in sight, and it halts to idle while an NPC wait is pending. On arrival it advances to the
 * next queued waypoint or recalculates. When the position checker reports _IsStay, it attacks a
 * nearby shattering object or detours and comes back here.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoBattlePlayerMoveToWayPointState : AutoBattlePlayerMoveStateBase
{
	public AutoBattlePlayerMoveToWayPointState(Player owner) : base(owner)
	{
		_ownerTransform = owner.transform;
	}
	
	public override void Enter()
	{
		base.Enter();
		
		_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.run_001), false);
		_owner._NavAgentController.speed = _owner._RunSpeed;
		
		_owner._ThreatLevelList.ClearList();

		// A new list on each entry discards waypoints queued on an earlier visit.
		// CalculateDestination must come after this line because it clears and fills _targets.
		_targets = new List<Vector3>();
		
		CalculateDestination();
		
		// The _IsStay flag read in Update depends on this check, which starts from the current
		// position with argument 2f.
		_owner._PositionChecker.StartCheck(_owner.transform.position, 2f);
	}
	
	public override void Update()
	{
		if (CheckStageComplete())
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerEndGame);
			return;
		}

		if (CheckInput())
		{
			return;
		}

		_owner._TargetObject = GameUtil.SearchEnemy(_owner
		                                            , _owner._NotifySight
		                                            , 360f 
		                                            , false);

		if (_owner._TargetObject != null)
		{
			_owner.SetThreat(_owner._TargetObject, 0, true);

			_owner.ChangeState(Constants.ObjectState.AutoPlayerNextActionThink);

			return;
		}

		//NPC가 리스폰되어 이동이 불가능한 상황에는 목적지로 이동하지 않는다.
		if (_owner is Player)
		{
			Player owner = _owner as Player;
			
			if (owner != null && owner._IsWaitNpc)
			{
				// 리스폰 대기중일때도 플레이어가 멈추도록 한다.
				_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle);
				return;
			}
		}

		//목표 지점에 도착하면.
		if (_owner._NavAgentController.remainingDistance < 0.01f)
		{
			// A remaining distance below 0.01 counts as arrival. The next queued waypoint is taken
			// first, and only an empty queue triggers a fresh nearest-waypoint calculation.
			if (_targets.Count > 0)
			{
				SetNextDestination();
			}
			else
			{
				CalculateDestination();
			}
		}
		
		//체크 지점을 가지고 있을 때.
		if (_owner._PositionChecker._IsStay)
		{
			//체크지점의 반지름 만큼의 범위에 오브젝트들이 있으면
			List<ObjectBase> objList = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList((ObjectBase)_owner
			                                                                                          , _owner._Radius + 0.02f
			                                                                                          , _owner._HostileForceGroup
			                                                                                          , 180f
			                                                                                          , 0.099999994f
			                                                                                          );
			
			// Counts the IShatteringObject instances among hostile objects within radius plus 0.02
			// and remembers the first one. If there is one or more, the player faces it and
			// attacks with SetAbsoluteAttack(3). If there are none, it switches to
			// AutoPlayerDetour and passes this state as the one to return to.
			int shatteringCount = 0;
			ObjectBase shatteringObject = null;
			for (int i=0, size=objList.Count; i<size; ++i)
			{
				if (objList[i] is IShatteringObject)
				{
					if (shatteringCount == 0)
					{
						shatteringObject = objList[i];
					}
					shatteringCount++;
				}
			}
			
			if (shatteringCount > 0)
			{
				if (shatteringObject != null)
				{
					_owner.transform.LookAt(shatteringObject.transform);
				}
				_owner.SetAbsoluteAttack(3);
				_owner.ChangeState(Constants.ObjectState.AutoPlayerAttack);
			}
			else
			{
				//체크지점으로 이동하지 못할 경우 다른 길을 찾는다.
				_owner.ChangeState(Constants.ObjectState.AutoPlayerDetour, true, Constants.ObjectState.AutoPlayerMoveToWayPoint);
			}
		}
	}
	
	public override void Leave()
	{
		base.Leave();

		// Leave restores run speed and calls Stop(false) on the agent. It then clears the position
		// check so it does not carry into the next state.
		_owner._NavAgentController.speed = _owner._RunSpeed;
		_owner._NavAgentController.Stop(false);
		
		_owner._PositionChecker.CleanCheck();
	}
	
	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		bool bCheck = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.InputActionEvent:
			// Same input handling as the global state: non-heroes and dead owners are ignored,
			// action code 1 attacks, and other codes try a skill.
			if (!_owner.IsHero() || _owner._IsDie)
			{
				return false;
			}
			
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
				bCheck = true;
			}
			else
			{
				if (_owner._ReserveSkillPack._ReserveSkillCount == 0 && _owner.SetUsingSkill(input._actionCode))
				{
					_owner.ChangeState(Constants.ObjectState.AutoPlayerSkillAction, true);
				}
				bCheck = true;
			}
			break;
		}
		
		return bCheck;
	}
	
}
