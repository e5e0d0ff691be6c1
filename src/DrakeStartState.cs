/*
 * Runs Drake's spawn entrance: the mesh is held at local Vector3.up until the actor can fight or
 * its direction trigger fires, then start_001 plays. After the clip ends or 2.5 s pass, control
 * goes to ReadyOrder or Idle. During the state, detection is off, moving debuffs are ignored and
 * avoidance priority is 0; Leave restores these and the mesh position.
 */
using UnityEngine;
using Constants;

public class DrakeStartState : BaseMonsterState
{
	//스테이트 종류
	public enum State
	{
		Ready,
		Play,
	}

	protected State _state;
	/// <summary>
	/// Reset in Enter and counted down only in Play, so waiting in Ready has no time limit.
	/// </summary>
	protected float _time = 2.5f;

	public DrakeStartState(MonsterRootBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_time = 2.5f;
		_owner._IsDetect = false;
		_state = State.Ready;
		_owner._PartsController._MeshObject.transform.localPosition = Vector3.up;
		_owner.IgnoreMovingDebuff(true);
        _owner._NavAgentController.avoidancePriority = 0;

		++STemp;
	}

	int STemp = 0;

	public override void Update()
	{
		switch(_state)
		{
		case State.Ready :
			UpdateReady();
			break;
		case State.Play :
			UpdatePlay();
			break;
		}
	}

	protected void UpdateReady()
	{
		// Checked every frame; while waiting, the mesh offset is set again each frame.
		if (_owner._IsAbleCombat || _owner._DirectionTrigger) 
		{
			_owner._PartsController._MeshObject.transform.localPosition = Vector3.zero;
			_owner._AnimationController.Play( EnumHelper.FastToString<ActorCommonAniName>(ActorCommonAniName.start_001) );
			_state = State.Play;
		}
		else
			_owner._PartsController._MeshObject.transform.localPosition = Vector3.up;
	}

	protected void UpdatePlay()
	{
		if (_owner._PartsController._MeshObject.transform.localPosition != Vector3.zero)
			_owner._PartsController._MeshObject.transform.localPosition = Vector3.zero;

		_time -= Time.deltaTime;
		// Whichever comes first ends the entrance: a 3 s clip is cut off by the 2.5 s timer.
		if (false == _owner._AnimationController._IsPlaying || 0 >= _time)
		{
			// Clients that are not the monster order master go to ReadyOrder instead of Idle.
			if (false == SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster())
				_owner.ChangeState(ObjectState.ActorReadyOrder);
			else
				_owner.ChangeState(ObjectState.ActorIdle);
		}
	}

	public override void Leave()
	{
		_owner._IsDetect = true;
		_owner._PartsController._MeshObject.transform.localPosition = Vector3.zero;
		_owner.IgnoreMovingDebuff(false);
        _owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProcessed = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animEvent = evt as AnimationEvent;
			switch (animEvent._AniEventType)
			{
			case AnimationEventType.StartAni:
				if (null != _owner._Shadow)
					_owner._Shadow.SetActive(true);
				isProcessed = true;
				break;
			}
			break;

		case CommonEventType.BuffEvent:
			{
                // Every buff event is consumed, so none reaches the base handling during the
                // entrance.
                isProcessed = true;
			}
			break;
		}

		if (isProcessed)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
