/*
 * Runs an elite drake's entrance: the start_001 clip plays, then the idle clip, and control passes
 * to ReadyOrder on clients that are not the monster order master or to Idle on the master. While
 * the state is active, moving debuffs are ignored and nav avoidance priority is 0; Leave restores
 * both.
 */
using UnityEngine;
using Constants;

public class DrakeEliteStartState : BaseMonsterState
{
	public enum State
	{
		Ready,
		Play,
	}

	protected State _state;
	protected float _time;

	public DrakeEliteStartState(MonsterRootBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_state = State.Ready;
		// The timeout is the value returned by Play plus 0.5 s, so for a 2.0 value Ready ends
		// after at most 2.5 s, or earlier if the clip stops.
		_time = _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001)) + 0.5f;
		_owner.IgnoreMovingDebuff(true);
        _owner._NavAgentController.avoidancePriority = 0;
	}

	public override void Update()
	{
		switch (_state)
		{
			case State.Ready:
				UpdateReady();
				break;
			case State.Play:
				UpdatePlay();
				break;
		}
	}

	protected void UpdateReady()
	{
		if (_time > 0.0f)
			_time -= Time.deltaTime;

		if (false == _owner._AnimationController._IsPlaying || 0.0f >= _time)
		{
			_owner._AnimationController.Play(_owner.GetIdleAnimationName(), false);
			_state = State.Play;
			// Debuff immunity is dropped as soon as the clip ends, one step before the state is
			// left.
			_owner.IgnoreMovingDebuff(false);
		}
	}

	protected void UpdatePlay()
	{
		if (false == SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster())
			_owner.ChangeState(ObjectState.ActorReadyOrder);
		else {
			// The drake turns toward the top-threat target using its own y, so it does not tilt up
			// or down.
			if (_owner._ThreatLevelList.GetTargetByRank(0) != null) {
				_owner.transform.LookAt( new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
			}
			_owner.ChangeState(ObjectState.ActorIdle);
		}
	}

	public override void Leave()
	{
		_state = State.Ready;
		_owner.IgnoreMovingDebuff(false);
        // Priority goes back to the owner's default value, not to a saved one.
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
					// Buff events are consumed here and never reach the base, except in the
					// ModeBossRelay scene, where they are passed on.
					if (SceneType.ModeBossRelay != SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
						isProcessed = true;
				}
				break;
		}

		if (isProcessed)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
