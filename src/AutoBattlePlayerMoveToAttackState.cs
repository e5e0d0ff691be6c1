/*
 * Chases an enemy until it is within the attack distance passed in SetActionValue, then hands
 * control back to next-action thinking. Enter picks the nearest enemy in sight and reads a
 * class-specific detection range. If the enemy is beyond that range and a field waypoint path
 * exists, the owner first heads for a waypoint between the two. Update then re-paths toward the
 * target every frame. The move is cut short after 10 seconds, when the target dies or is lost, or
 * when a different enemy becomes the search result. It is also cut short when the owner is
 * reported standing still, which leads either to attacking a breakable object or to a detour that
 * returns here.
 */
using System.Collections.Generic;
using UnityEngine;
using Constants;
using OBTARIX;

public class AutoBattlePlayerMoveToAttackState : AutoBattlePlayerMoveStateBase
{
	// 현재까지 이동한 시간.
	protected float				_curMoveTime			= 0.0f;
	// 타겟과의 거리
	protected float				_targetDistance = 0.0f;
	// 최대 이동 시간.
	protected float				_maxMoveTime			= 10.0f;

	/// <summary>
	/// False when the field has no auto-play path list; Leave resets it to true for the next entry.
	/// </summary>
	protected bool	_isPath = true;

	public AutoBattlePlayerMoveToAttackState(Player owner) : base(owner)
	{
		_ownerTransform = owner.transform;
	}

	public override void SetActionValue(params object[] args)
	{
		// Only a float first argument is taken. It becomes the stop distance, with negatives
		// treated as 0 in Update.
		if(args[0] is float )
		{
			_targetDistance = (float)args[0];
		}
	}

	public override void Enter()
	{
		base.Enter();

		if(FieldPlayManager.Instance._autoPlayPathList == null)
		{
			_isPath = false;
		}

		_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString());
		_owner._NavAgentController.speed = _owner._RunSpeed;

		_owner._TargetObject = GameUtil.SearchEnemy(_owner, _owner._NotifySight, (float)360);
		if (_owner._TargetObject != null)
		{
			int recordID = 0;
			// Casts test the hero class; an owner of none of these classes keeps recordID 0.
			if (_owner as KnightBase != null)
			{
				recordID = (int)AutoBattleConstants.AutoBattleValue.KnightDetectSight;
			}
			else if (_owner as ArcherBase != null)
			{
				recordID = (int)AutoBattleConstants.AutoBattleValue.ArcherDetectSight;
			}
			else if (_owner as WizardBase != null)
			{
				recordID = (int)AutoBattleConstants.AutoBattleValue.WizardDetectSight;
			}
			else if (_owner as HammerlinBase != null)
			{
				recordID = (int)AutoBattleConstants.AutoBattleValue.HammerlinDetectSight;
			}
			else if (_owner as AssassinBase != null)
			{
				recordID = (int)AutoBattleConstants.AutoBattleValue.AssassinDetectSight;
			}

			// Table values are scaled by 0.01, e.g. a stored 500 becomes 5.0 units.
			_detectDistance = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(recordID, Sub4ValueColumn.value.FastToString()) * 0.01f;

			float dis = Vector3.Distance(_owner.transform.position, _owner._TargetObject.transform.position);
			float atkRange = (_detectDistance + _owner._TargetObject._Radius);

			// Far targets route via a waypoint near both positions. Near targets, or fields
			// without a path list, go straight to the target with y set to 0.
			if (_isPath && dis >= atkRange)
			{
				Vector3 nearWaypoint = FieldPlayManager.Instance._autoPlayPathList.GetNearWaypointByTwoPoint(_owner._TargetObject.transform.position, _owner.transform.position);
				_owner._NavAgentController.SetDestination(nearWaypoint);

			}
			else
			{

				Vector3 pos = _owner._TargetObject.transform.position;
				_owner._NavAgentController.SetDestination(new Vector3(pos.x,0, pos.z));
			}

		}
		else
		{
			// No enemy in sight: fall back to idle.
			_owner.ChangeState(ObjectState.AutoPlayerIdle);
		}

		// Chase budget of _maxMoveTime seconds, 10 by default.
		_curMoveTime = _maxMoveTime;

		// Starts the stay check from the current position; Leave clears it with CleanCheck.
		_owner._PositionChecker.StartCheck(_owner.transform.position, 2.0f );
    }

    public override void Update()
    {
		if(CheckInput())
		{
			return;
		}

		// 주기적으로 주변을 보고..가만히 있으면 공격으로...
		if (_owner._PositionChecker._IsStay)
		{
			// The owner is standing still: query hostile objects at its radius plus 0.02. Only
			// IShatteringObject entries count.
			List<ObjectBase> collisionResult = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(_owner, _owner._Radius + 0.02f, _owner._HostileForceGroup, 180, 0.1f);
			int shatteringCnt = 0;
			ObjectBase shatteringObject = null;
			for (int i = 0, cnt = collisionResult.Count; i < cnt; i++)
			{
				if(collisionResult[i] is IShatteringObject)
				{
					// Remembers the first breakable found so the owner can face it; later ones
					// only add to the count.
					if(shatteringCnt == 0)
					{
						shatteringObject = collisionResult[i];
					}
					++shatteringCnt;
				}
			}

			if (shatteringCnt > 0)
			{
				if (shatteringObject != null)
				{
					_owner.transform.LookAt(shatteringObject.transform);
				}
				// Sets an absolute attack, so the attack-delay and after-idle states keep
				// attacking even without a live target.
				_owner.SetAbsoluteAttack(3);
				_owner.ChangeState(ObjectState.AutoPlayerAttack);
			}
			else
			{
				// Nothing breakable: detour, passing this state so the detour comes back here.
				_owner.ChangeState(ObjectState.AutoPlayerDetour, true, ObjectState.AutoPlayerMoveToAttack);
			}

			return;
		}

        // 이동 시간이 0보다 크면..이동 시간을 감소 시킨다.
        if (_curMoveTime > 0.0f)
        {
            // Countdown from Enter; e.g. at 60 fps, about 600 frames pass before the 10 s limit
            // hits.
            _curMoveTime -= Time.deltaTime;
        }

        // 이동 시간이 다 되면.. 다시 상태를 설정한다.
        if (_curMoveTime <= 0.0f)
        {
            _owner.ChangeState(ObjectState.AutoPlayerNextActionThink);
            return;
        }


        // Dead, undetected or missing targets are dropped from the threat list before rethinking.
        if (_owner._TargetObject == null || _owner._TargetObject._IsDie || !_owner._TargetObject._IsDetect)
        {
			if(_owner._TargetObject != null && _owner._TargetObject is Actor)
			{
				_owner._ThreatLevelList.RemoveTarget((Actor)_owner._TargetObject);
			}

            _owner.ChangeTarget(null);
            _owner.ChangeState(ObjectState.AutoPlayerNextActionThink);
            return;
        }

		// The bool conversion of Unity objects also rejects destroyed objects.
		if (_owner && _owner._TargetObject)
		{
			float distance = Vector3.Distance(_owner._TargetObject.transform.position, _owner.transform.position);
			distance = GameUtil.CustomAbs(distance);
			// 공격 거리 계산

			float atkRange = Mathf.Max(0, _targetDistance);

			// In range: the next-action state decides what follows; e.g. _targetDistance 2 and
			// distance 1.8 stops here.
			if (distance <= atkRange)
			{
				_owner.ChangeState(ObjectState.AutoPlayerNextActionThink);
				return;
			}
			else
			{
				_owner._NavAgentController.speed = _owner._RunSpeed;
				Vector3 pos = _owner._TargetObject.transform.position;
				UnityEngine.NavMeshHit hit;
				// Snaps the target onto the navmesh within 5 units; if that fails, the raw
				// position is used.
				if(UnityEngine.NavMesh.SamplePosition(_owner._TargetObject.transform.position, out hit, 5.0f , NavMesh.AllAreas))
				{
					pos = hit.position;
				}

				_owner._NavAgentController.UpdatePath(pos);

				Vector3 dir = (_owner._NavAgentController._Agent.pathEndPosition - _owner.transform.position).normalized;
				// Faces along the path's end direction, aiming past the end by angularSpeed units
				// on the same line.
				_owner.transform.LookAt(_owner._NavAgentController._Agent.pathEndPosition + dir * _owner._NavAgentController._Agent.angularSpeed);	


			}
		}

        if (_owner._TargetObject != null)
        {
            // Re-searches each frame; if another enemy is now the result, switches to it and
            // rethinks.
            ObjectBase nextTarget = GameUtil.SearchEnemy(_owner, _owner._NotifySight, 360.0f, false);
            if (_owner._TargetObject != nextTarget)
            {
                _owner._TargetObject = nextTarget;
                _owner.ChangeState(ObjectState.AutoPlayerNextActionThink);
                return;
            }
        }
    }

    public override void Leave()
    {
		base.Leave();

		_curMoveTime = 0.0f;
		// Stops the agent so the next state starts standing still.
		_owner._NavAgentController.Stop();
		_isPath = true;

		_owner._PositionChecker.CleanCheck();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isProcess = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.InputActionEvent:
                {
                    // Only a living hero reacts to input here; for anyone else, input events are
                    // reported unhandled.
                    if (!(_owner.IsHero() && _owner._IsDie == false))
                        return false;

                    InputActionEvnet actionEvent = evt as InputActionEvnet;
                    if (actionEvent._actionCode == (int)OBTARIX.InputManager.Code.ActionControlCode.Attack_1)
                    {
						// The false argument is passed only when input is allowed and the next
						// combo is enabled; otherwise the attack state is entered without
						// arguments.
						if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow == true && _owner.IsEnabledNextCombo() == true)
						{
							_owner.ChangeState(ObjectState.AutoPlayerAttack, true, false);
						}
						else
						{
							_owner.ChangeState(ObjectState.AutoPlayerAttack);
						}
							
                        
                        isProcess = true;
                    }
                    else
                    {
						// A skill starts only when none is queued; the event counts as handled
						// either way.
						if (_owner._ReserveSkillPack._ReserveSkillCount == 0)
						{
							if (_owner.SetUsingSkill(actionEvent._actionCode) == true)
							{
								_owner.ChangeState(ObjectState.AutoPlayerSkillAction);
							}
						}

                        isProcess = true;
                    }
                }
                break;
        }
        // Events other than input actions return false, with no fallback to base.OnMessage.
        return isProcess;

    }

}
