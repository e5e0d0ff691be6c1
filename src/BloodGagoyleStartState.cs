/*
 * Plays a monster's intro once combat is allowed, as a sub-state machine that Update steps
 * through. Ready waits for _IsAbleCombat, then starts "start_start" and attaches bone effects.
 * Play_Start waits for that clip, loops "start_loop", hides the shadow and removes nav avoidance
 * and radius. Play_Loop waits _LoopTime seconds, plays "start_end" and restores nav. Play_End
 * waits 1.5 seconds, faces and may engage the top threat, then changes the object state itself.
 * Leave reverses the nav, effect, debuff and priority changes from whatever sub-state was reached.
 */
using UnityEngine;

public class BloodGagoyleStartState : BaseMonsterState
{
    /// <summary>
    /// Sub-steps in the order Update advances them. None makes Update do nothing and holds before
    /// Enter, after Leave and after Play_End finishes.
    /// </summary>
    public enum State
    {
        None = -1,

        Ready = 0,      // 대기중
        Play_Start,
        Play_Loop,
        Play_End
    }

    protected State _state = State.None;

    /// <summary>
    /// Effects owned by this state and removed through DestroyEffects. The head link effect goes to
    /// the owner's _additoryEffects instead, so DestroyEffects leaves it alone.
    /// </summary>
    private SimpleEffect _startEffect;
    /// <summary>
    /// Created in UpdatePlayLoop, after UpdatePlayStart's DestroyEffects call, so only Leave
    /// deletes it.
    /// </summary>
    private SimpleEffect _startEndEffect;
    private SimpleEffect _linkLArm;
    private SimpleEffect _linkWing1;
    private SimpleEffect _linkWing2;

    /// <summary>
    /// Counts down from the clip length that Play returns in UpdateReady.
    /// </summary>
    private float _startTime;
    /// <summary>
    /// One timer for two phases: it runs from _LoopTime for the loop phase, then is reset to 1.5
    /// seconds for the end phase.
    /// </summary>
    private float _loopDelay;
    private float _LoopTime = 1.0f;

    /// <summary>
    /// Saved nav agent settings. _isBackUpNav is true only between capture and restore, which keeps
    /// ReturnNav from writing uncaptured or already restored values.
    /// </summary>
    protected ObstacleAvoidanceType _oriType;
    protected float _oriRadius;
    protected bool _isBackUpNav;

    public BloodGagoyleStartState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _state = State.Ready;
        // Shown while Ready waits for combat to be allowed.
        _owner._AnimationController.Play("start_idle");
        _loopDelay = _LoopTime;
        // Detection is on from the start; the "land" event in OnMessage sets it again.
        _owner._IsDetect = true;

        _isBackUpNav = false;
        // Lifted again in UpdatePlayEnd, and in Leave for an early exit.
        _owner.IgnoreMovingDebuff(true);

        // Kept at 0 through the intro; Leave restores the owner's GetNavMeshAgentAvoidancePriority
        // value.
        _owner._NavAgentController.avoidancePriority = 0;
    }

    public override void Update()
    {
        // None hits no case, so the machine idles before Enter, after Leave and once Play_End has
        // finished.
        switch (_state)
        {
            case State.Ready:
                UpdateReady();
                break;

            case State.Play_Start:
                UpdatePlayStart();
                break;

            case State.Play_Loop:
                UpdatePlayLoop();
                break;

            case State.Play_End:
                UpdatePlayEnd();
                break;
        }
    }

    /// <summary>
    /// Creates the start effect on the root and link effects on the head, left upper arm and two
    /// wing bones, which are found by name.
    /// </summary>
    private void AttachEffects()
    {
        _startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _owner.GetEffectPathKey("start_start"), "AssetBundleCacheAutoDelete", _owner.transform);

        Transform headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
        Transform larmTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 L UpperArm");
        Transform wing1Trans = GameUtil.FindTransformByName(_owner.transform, "wing003");
        Transform wing2Trans = GameUtil.FindTransformByName(_owner.transform, "wing003(mirrored)");

        SimpleEffect LinkHead = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _owner.GetEffectPathKey("start_link_head"), "AssetBundleCacheAutoDelete", headTrans);

        // Stored in the owner's list rather than a field, so this state never deletes it.
        _owner._additoryEffects.Add(LinkHead);

        _linkLArm = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _owner.GetEffectPathKey("start_link_arm"), "AssetBundleCacheAutoDelete", larmTrans);

        _linkWing1 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _owner.GetEffectPathKey("start_link_wing1"), "AssetBundleCacheAutoDelete", wing1Trans);

        _linkWing2 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _owner.GetEffectPathKey("start_link_wing2"), "AssetBundleCacheAutoDelete", wing2Trans);
    }

    /// <summary>
    /// Deletes and nulls each effect that is set, so a repeat call skips effects already removed.
    /// </summary>
    private void DestroyEffects()
    {
        if (_startEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
            _startEffect = null;
        }

        if (_startEndEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEndEffect.GetHashCode());
            _startEndEffect = null;
        }

        if (_linkLArm != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_linkLArm.GetHashCode());
            _linkLArm = null;
        }

        if (_linkWing1 != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_linkWing1.GetHashCode());
            _linkWing1 = null;
        }

        if (_linkWing2 != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_linkWing2.GetHashCode());
            _linkWing2 = null;
        }
    }

    protected void UpdateReady()
    {
        // Stays in Ready, holding start_idle, until combat is allowed. The check is made every
        // frame.
        if (_owner._IsAbleCombat == true)
        {
            // The returned clip length becomes the Play_Start timeout.
            float aniTime = _owner._AnimationController.Play("start_start");
            _startTime = aniTime;

            AttachEffects();

            _state = State.Play_Start;
        }
    }

    // This method handles the update logic during the play start phase.
    protected void UpdatePlayStart()
    {
        // Advances on timeout or when the clip stops, whichever comes first. A 1.5-second clip at
        // 60 frames per second times out after about 90 frames.
        _startTime -= Time.deltaTime;

        if ((_startTime <= 0.0f) || (_owner._AnimationController._IsPlaying == false))
        {
            _owner._AnimationController.Play("start_loop", WrapMode.Loop);
            _state = State.Play_Loop;

            // Clears the start effect and limb links; the end effect is not created until the loop
            // phase ends.
            DestroyEffects();
            _owner._Shadow.SetActive(false);

            // The avoidance type and radius are captured before being zeroed, and then the flag is
            // set so ReturnNav can restore them.
            _oriType = _owner._NavAgentController.obstacleAvoidanceType;
            _owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            _oriRadius = _owner._NavAgentController.radius;
            _owner._NavAgentController.radius = 0.0f;
            _isBackUpNav = true;
        }
    }

    // This method updates the start loop phase.
    protected void UpdatePlayLoop()
    {
        // Counts down from the _LoopTime of 1.0 set in Enter.
        _loopDelay -= Time.deltaTime;
        if (_loopDelay <= 0.0f)
        {
            _state = State.Play_End;
            // The same timer now measures the 1.5-second end phase.
            _loopDelay = 1.5f;
            _owner._AnimationController.Play("start_end");

            _startEndEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                _owner.GetEffectPathKey("start_end"), "AssetBundleCacheAutoDelete", _owner.transform);

            _owner._Shadow.SetActive(true);
            // Avoidance and radius return as the landing clip starts.
            ReturnNav();
        }
    }

    // This method updates the behavior during the end of the play.
    protected void UpdatePlayEnd()
    {
        _loopDelay -= Time.deltaTime;
        if (_loopDelay <= 0.0f)
        {
            _owner.IgnoreMovingDebuff(false);

            // Set before the object state change, so this machine runs no further sub-state.
            _state = State.None;

            // The rank-0 threat is the one faced and targeted; with no threat, the monster goes
            // straight to the next object state.
            if (_owner._ThreatLevelList.GetTargetByRank(0) != null)
            {
                bool _targeting = true;

                // In party play, only the net master starts combat and sets the target; other
                // clients just turn to face it.
                if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party &&
                    SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
                {
                    _targeting = false;
                }

                // Keeps the monster's own height, so it rotates only around the vertical axis.
                _owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x,
                    _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));

                if (_targeting == true)
                {
                    _owner.StartCombat(true);
                    _owner.ChangeTarget(_owner._ThreatLevelList.GetTargetByRank(0));
                }
            }

            // Check if this monster is allowed to work by itself.
            if (SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false &&
                SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
            {
                _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
            }
        }
    }


    // This method restores the original navigation behavior of the object.
    protected void ReturnNav()
    {
        // Called from UpdatePlayLoop and from Leave. The flag ensures a single restore and none
        // before the backup was taken.
        if (_isBackUpNav == true)
        {
            _owner._NavAgentController.obstacleAvoidanceType = _oriType;
            _owner._NavAgentController.radius = _oriRadius;

            _isBackUpNav = false;
        }
    }

    // Reset and perform cleanup operations when exiting the current state.
    public override void Leave()
    {
        // Restores nav first, then clears state, effects, the debuff flag and avoidance priority,
        // so an exit from any sub-state is undone.
        ReturnNav();

        _state = State.None;
        DestroyEffects();

        _owner.IgnoreMovingDebuff(false);
        _owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
    }

    // Handle incoming messages and event notifications from other components.
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // Only an Other event keyed "land" is consumed, setting detection; any other event goes to
        // the base handler.
        bool retValue = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.Other:
                            {
                                switch (aniEvent._KeyName)
                                {
                                    case "land":
                                        _owner._IsDetect = true;
                                        retValue = true;
                                        break;
                                }
                            }
                            break;
                    }
                }
                break;
        }

        return retValue == true ? true : base.OnMessage(senderObj, evt);
    }
}
