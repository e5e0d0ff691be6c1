/*
 * Defines two states for the skeleton archer's state machine. The global state consumes PlaySound
 * animation events by playing them through the owner's audio controller and passes every other
 * event to MonsterGlobalState. The start state runs in two phases. Ready waits until combat is
 * possible or a direction trigger is set, facing and optionally engaging the top threat target.
 * Play runs the start animation and effect until the animation ends, then hands control to either
 * the order-waiting state or the next-action state. Enter and Leave pair up to suspend and restore
 * moving debuffs and agent avoidance priority.
 */
using UnityEngine;

public class SkeletonArcherGlobalState : MonsterGlobalState
{
    public SkeletonArcherGlobalState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;

        switch (evt._commonEventType)
        {
            //애니메이션 이벤트
            case CommonEventType.AnimationEvent:
	            {
	                AnimationEvent animationEvent = evt as AnimationEvent;
	                switch (animationEvent._AniEventType)
	                {
	                    //사운드 재생
		                case AnimationEventType.PlaySound:
		                    {
		                        _owner._ObjectAudioController.PlaySound(animationEvent);
		                        result = true;
		                    }
		                    break;
	                }
	            }
                break;
        }

        // Handled events return true at once; only unhandled ones reach the base class.
        if (result)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}

public class SkeletonArcherStartState : BaseMonsterState
{
    public enum State
    {
        Ready,
        Play,
    }
    protected State _state = State.Ready;

    /// <summary>
    /// Handle of the start effect created in UpdateReady; kept so it can be deleted when the
    /// animation ends or when the state is left early.
    /// </summary>
    SimpleEffect _startEff;

    public SkeletonArcherStartState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _state = State.Ready;
        _owner._AnimationController.Play("start_idle_001", WrapMode.Loop,false);
        _owner.IgnoreMovingDebuff(true);
        // Priority 0 while starting; Leave restores the owner's normal value.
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
        if (_owner._IsAbleCombat
            && (_owner._ThreatLevelList.GetTargetByRank(0)) != null)
        {
            bool isAddStartTarget = true;

            // In party play only the network master starts combat and picks the target; other
            // clients just turn to face it.
            if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party
                && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
            {
                isAddStartTarget = false;
            }

            // The look target keeps the owner's own y, so the archer turns only around the
            // vertical axis.
            _owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
            if (isAddStartTarget)
            {
                _owner.StartCombat();
                _owner.ChangeTarget(_owner._ThreatLevelList.GetTargetByRank(0));
            }
        }
        // This check follows the one above within the same Update, so a combat-ready archer both
        // engages and starts playing in a single frame.
        if (_owner._IsAbleCombat
            || _owner._DirectionTrigger)
        {
            _owner._AnimationController.Play(EnumHelper.FastToString(Constants.ActorCommonAniName.start_001), WrapMode.Once, false);
            _startEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"),
                                                                        "AssetBundleCacheAutoDelete",
                                                                        _owner.transform);
            _state = State.Play;
        }
    }

    protected void UpdatePlay()
    {
        // Waits for the once-played start animation to stop before cleaning up and moving on.
        if (_owner._AnimationController._IsPlaying == false)
        {
            if (_startEff != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEff.GetHashCode());
                _startEff = null;
            }
            // Only when the game is neither monster-order master nor party net master does the
            // archer wait for orders; otherwise it decides its own next action.
            if (!SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
            {
                _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
            }
        }
    }

    public override void Leave()
    {
        _state = State.Ready;
        if (_startEff != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEff.GetHashCode());
            _startEff = null;
        }
        _owner.IgnoreMovingDebuff(false);
        _owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;

        switch (evt._commonEventType)
        {
            //애니메이션 이벤트
            case CommonEventType.AnimationEvent:
	            {
                    AnimationEvent animationEvent = evt as AnimationEvent;
                    if (animationEvent == null)
                    {
                        break;
                    }
                    switch (animationEvent._AniEventType)
	                {
		                //애니메이션 종료 이벤트
                        case AnimationEventType.EndAni:
                            _owner._Shadow.SetActive(true);
		                    result = true;
		                    break;
	                }
	            }
                break;
        }

        if (result)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}
