/*
 * Moves a remote player along the auto-play waypoint path relative to the hero. After CheckInput,
 * each frame tests two things: whether the player is within _maxDistance of the hero, and whether
 * an end waypoint among the nearest two lies toward the hero. If neither holds, it stops, rerolls
 * a 0.5 to 1 second delay, and looks for an enemy to think about. Otherwise it waits out the
 * delay, starts running and lets the base waypoint state move it. The position checker started in
 * Enter detects being stuck, which leads to attacking a nearby shattering object or to a detour.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AutoBattleRemotePlayerMoveToWayPointDistanceState : AutoBattlePlayerMoveToWayPointState
{
	/// <summary>
	/// Hero distance, in world units, below which moving is allowed.
	/// </summary>
	float _maxDistance = 0.1f;
	/// <summary>
	/// Seconds left before running starts; rerolled between 0.5 and 1 on Enter and whenever Wait
	/// stops a move.
	/// </summary>
	protected float _moveDelay = 1f;
	/// <summary>
	/// True from Move until the next Wait, so the destination is calculated once per move.
	/// </summary>
	bool _isMove = false;

	public AutoBattleRemotePlayerMoveToWayPointDistanceState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), false);
		_owner._NavAgentController.Stop(false);
		_isMove = false;

		_moveDelay = UnityEngine.Random.Range(0.5f, 1f);

		_owner._NavAgentController.speed = _owner._RunSpeed;

		// Starts stuck detection from the entry position; Update reads _IsStay.
		_owner._PositionChecker.StartCheck(_owner.transform.position, 2f);
	}

	public override void Update()
	{
		if (CheckInput())
		{
			return;
		}

		// Nothing happens while the hero has no actor root, since both checks read its position.
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
		{
			bool moveOK = CheckMovableDistance();
			bool pointOk = CheckMovablePoint();

			if (moveOK == false && pointOk == false)
			{
				Wait();

				// Searches a full 360 degrees within the notify sight range.
				_owner._TargetObject = GameUtil.SearchEnemy(_owner, _owner._NotifySight, 360f);
				if (_owner._TargetObject != null)
				{
					_owner.SetThreat(_owner._TargetObject);
					_owner.ChangeState(Constants.ObjectState.AutoPlayerNextActionThink, true);
				}
				return;
			}
			else
			{
				if(_moveDelay > 0)
				{ 
					_moveDelay -= Time.deltaTime;
				}

				if (_moveDelay <= 0)
				{
					Move();
				}

				if (_isMove)
				{
					base.Update();

					if (_owner._PositionChecker._IsStay)
					{
						// Looks for hostile objects within the radius plus 0.02 over 180 degrees;
						// the first shattering object found becomes the target.
						List<ObjectBase> breakObjList = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(_owner, _owner._Radius + 0.02f, _owner._HostileForceGroup, 180f, 0.099999994f);

						int count = 0;
						ObjectBase target = null;
						for (int i = 0, max = breakObjList.Count; i < max; ++i)
						{
							if (breakObjList[i] is IShatteringObject)
							{
								if (count == 0)
								{
									target = breakObjList[i];
								}
								count++;
							}
						}

						if (count > 0)
						{
							if (target != null)
							{
								_owner.transform.LookAt(target.transform);
							}
							// The player faces that object and switches to attacking it.
							_owner.SetAbsoluteAttack(3);
							_owner.ChangeState(Constants.ObjectState.AutoPlayerAttack, true);
						}
						else
						{
							// With nothing breakable nearby, the player detours, and the waypoint
							// move state is passed to the detour state.
							_owner.ChangeState(Constants.ObjectState.AutoPlayerDetour, true, Constants.ObjectState.AutoPlayerMoveToWayPoint);
						}
						return;
					}
				}
			}
		}
	}

	void Wait()
	{
		if (_isMove)
		{
			_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), false);
			_owner._NavAgentController.Stop(false);

			_isMove = false;

			_moveDelay = UnityEngine.Random.Range(0.5f, 1f);
		}
	}

	void Move()
	{
		if(_isMove == false)
		{
			_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), false);

			CalculateDestination();

			_isMove = true;
		}		
	}

	bool CheckMovableDistance()
	{
		float dis = Vector3.Distance(_ownerTransform.position, SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position);

		return dis < _maxDistance;
	}

	bool CheckMovablePoint()
	{
		bool endPoint = false;

		int nearIndex = SingletonGameObjectBase<FieldPlayManager>.Instance._autoPlayPathList.GetNearWayPointIndex(_ownerTransform.position);
		// Checks the nearest waypoint and the one after it; only end points are compared.
		for (int i = 0; i < 2; ++i)
		{
			var point = SingletonGameObjectBase<FieldPlayManager>.Instance._autoPlayPathList.GetWaypoint(nearIndex + i, ref endPoint);
			if (endPoint)
			{
				float dot = Vector3.Dot((point - _ownerTransform.position).normalized, (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position - _ownerTransform.position).normalized);

				// A dot above 0.7 means the end point lies within about 45.6 degrees of the
				// direction to the hero.
				if(dot > 0.7f)
				{
					return true;
				}
			}
		}

		return false;
	}

	public override void Leave()
	{
		base.Leave();

		// Stops the stuck detection started in Enter.
		_owner._PositionChecker.CleanCheck();
	}
}
