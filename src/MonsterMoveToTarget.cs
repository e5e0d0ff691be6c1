/*
 * Runs a monster toward its target on the nav mesh, re-pathing every frame. It leaves for
 * ActorNextActionThink once the agent's remaining distance is below a small threshold or the
 * monster has barely moved for over a second. It drops to ActorIdle when there is no target.
 */
using UnityEngine;

public class MonsterMoveToTarget : BaseMonsterState
{
	protected float _detectDistance;

	protected float _stayTime;

	protected Vector3 _stayPos = new Vector3(0f, 0f, 0f);

	public MonsterMoveToTarget(MonsterRootBase owner)
		: base(owner)
	{
		// Remaining-distance threshold below which the target counts as reached.
		_detectDistance = 0.006f;
	}

	public override void Enter()
	{
		base.Enter();
		// A zero vector means "no sample yet" to CheckStay, so it is reset on every entry.
		_stayPos = new Vector3(0f, 0f, 0f);
		_stayTime = 0f;
		_owner._AnimationController.Play(EnumHelper.FastToString(Constants.ActorCommonAniName.run_001));
		_owner._NavAgentController.speed = _owner._RunSpeed;
		SetDest();
	}

	public override void Update()
	{
		if (_owner._NavAgentController.remainingDistance < _detectDistance || CheckStay())
		{
			// Turns to face the same direction as the target before handing off.
			_owner.transform.LookAt(_owner.transform.position + _owner._TargetObject.transform.forward);
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}
		else
		{
			SetDest();
		}
	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.speed = _owner._RunSpeed;
		_owner._NavAgentController.Stop();
	}

	protected bool CheckStay()
	{
		// The first call after a reset only records the position.
		if (_stayPos == new Vector3(0f, 0f, 0f))
		{
			_stayPos = _owner.transform.position;
			return false;
		}
		// Moving less than 0.001 on the flat plane counts as standing still and adds the frame
		// time; a larger move resets both the timer and the sample. Stillness totalling more than
		// 1 s reports stuck.
		if (GameUtil.FlatDistace(_owner.transform.position, _stayPos) < 0.001f)
		{
			_stayTime += Time.deltaTime;
		}
		else
		{
			_stayPos = _owner.transform.position;
			_stayTime = 0f;
		}
		if (_stayTime > 1f)
		{
			return true;
		}
		return false;
	}

	protected void SetDest()
	{
		if (_owner._TargetObject != null)
		{
			Vector3 position = _owner._TargetObject.transform.position;
			// The destination is the target's position with its height flattened to zero.
			position.y = 0f;
			_owner._NavAgentController.UpdatePath(position);
			Vector3 normalized = (_owner._NavAgentController._Agent.pathEndPosition - _owner.transform.position).normalized;
			// Looks at a point beyond the path end, along the monster-to-end direction, pushed out
			// by a distance equal to angularSpeed.
			_owner.transform.LookAt(_owner._NavAgentController._Agent.pathEndPosition + normalized * _owner._NavAgentController._Agent.angularSpeed);
		}
		else
		{
			_owner.ChangeState(Constants.ObjectState.ActorIdle);
		}
	}
}
