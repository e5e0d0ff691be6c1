/*
 * Plays a monster's intro as a sub-state machine that Update steps through. Ready starts
 * "start_start" and attaches effects to body bones. Play_Start waits for that clip, then loops
 * "start_loop", hides the shadow and removes nav avoidance and radius. Play_Loop waits _LoopTime
 * seconds, plays "start_end" and restores nav. Play_End waits 1.5 seconds, then faces and may
 * engage the top threat. Wait polls until combat is allowed before handing off to the next object
 * state. Detection is off from Enter until a "land" animation event. Leave undoes the nav, effect
 * and priority changes from whichever sub-state was reached.
 */
using UnityEngine;

public class BloodGagoyleEliteStartState : BaseMonsterState
{
    /// <summary>
    /// Sub-steps of the intro, listed in the order Update advances them. None makes Update do
    /// nothing and is the value before Enter and after Leave.
    /// </summary>
    public enum State
    {
        None = -1,

        Ready = 0,      // 대기중
        Play_Start,
        Play_Loop,
        Play_End,
        Wait
    }

    /// <summary>
    /// Starts at None, so Update does nothing until Enter sets Ready.
    /// </summary>
    protected State _state = State.None;

    /// <summary>
    /// Effects owned by this state and removed through DestroyEffects. The head link effect is not
    /// kept here; it goes to the owner's _additoryEffects, so DestroyEffects does not delete it.
    /// </summary>
    private SimpleEffect _startEffect;
    /// <summary>
    /// Created in UpdatePlayLoop, after the DestroyEffects call in UpdatePlayStart has already run,
    /// so only Leave removes it.
    /// </summary>
    private SimpleEffect _startEndEffect;
    private SimpleEffect _linkLArm;
    private SimpleEffect _linkWing1;
    private SimpleEffect _linkWing2;

    /// <summary>
    /// Seconds left of the start clip, seeded in UpdateReady from the length that Play returns.
    /// </summary>
    private float _startTime;
    /// <summary>
    /// Shared countdown: it runs from _LoopTime for the loop phase, then is reset to 1.5 seconds
    /// for the end phase.
    /// </summary>
    private float _loopDelay;
    private float _LoopTime = 1.0f;

    /// <summary>
    /// Nav agent values saved before the loop phase overwrites them. _isBackUpNav marks that they
    /// hold captured values, so ReturnNav restores them once and never before capture.
    /// </summary>
    protected ObstacleAvoidanceType _oriType;
    protected float _oriRadius;
    protected bool _isBackUpNav;

    public BloodGagoyleEliteStartState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _state = State.Ready;
        // The idle clip shows only until the next Update, when Ready replaces it with
        // "start_start".
        _owner._AnimationController.Play("start_idle");
        _loopDelay = _LoopTime;
        // Detection stays off until OnMessage receives the "land" animation event.
        _owner._IsDetect = false;

        _isBackUpNav = false;
        // Paired with IgnoreMovingDebuff(false) in UpdatePlayEnd and in Leave, so leaving early
        // still lifts it.
        _owner.IgnoreMovingDebuff(true);

        // Held at 0 for the whole intro; Leave puts back the owner's
        // GetNavMeshAgentAvoidancePriority value.
        _owner._NavAgentController.avoidancePriority = 0;
    }

    public override void Update()
    {
        // None matches no case, so nothing runs before Enter or after Leave.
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

            case State.Wait:
                UpdateWait();
                break;
        }
    }

    /// <summary>
    /// Creates the start effect on the monster root and link effects on the head, left upper arm
    /// and both wing bones, which are found by name.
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

        // Handed to the owner's list instead of a field, so it outlives this state's
        // DestroyEffects.
        _owner._additoryEffects.Add(LinkHead);

        _linkLArm = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _owner.GetEffectPathKey("start_link_arm"), "AssetBundleCacheAutoDelete", larmTrans);

        _linkWing1 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _owner.GetEffectPathKey("start_link_wing1"), "AssetBundleCacheAutoDelete", wing1Trans);

        _linkWing2 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _owner.GetEffectPathKey("start_link_wing2"), "AssetBundleCacheAutoDelete", wing2Trans);
    }

    /// <summary>
    /// Deletes each effect that is set and nulls its field, so a later call skips effects that are
    /// already gone.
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

    /// <summary>
    /// Runs on the first Update after Enter with no gate, so the intro starts at once.
    /// </summary>
    protected void UpdateReady()
    {
        // The value Play returns is taken as the clip length and becomes the Play_Start timeout.
        float aniTime = _owner._AnimationController.Play("start_start");
        _startTime = aniTime;

        AttachEffects();

        _state = State.Play_Start;
    }

    // This method handles the update logic during the play start phase.
    protected void UpdatePlayStart()
    {
        // Leaves on timeout or when the clip stops, whichever comes first. With a 2-second clip at
        // 60 frames per second, that is about 120 frames unless playback ends sooner.
        _startTime -= Time.deltaTime;

        if ((_startTime <= 0.0f) || (_owner._AnimationController._IsPlaying == false))
        {
            _owner._AnimationController.Play("start_loop", WrapMode.Loop);
            _state = State.Play_Loop;

            // Removes the start effect and the limb link effects; _startEndEffect does not exist
            // yet at this point.
            DestroyEffects();
            _owner._Shadow.SetActive(false);

            // Each value is saved before it is overwritten, and then _isBackUpNav tells ReturnNav
            // that a restore is due.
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
        // The first pass counts down from the _LoopTime of 1.0 set in Enter.
        _loopDelay -= Time.deltaTime;
        if (_loopDelay <= 0.0f)
        {
            _state = State.Play_End;
            // Reuses the same timer for the 1.5-second end phase.
            _loopDelay = 1.5f;
            _owner._AnimationController.Play("start_end");

            _startEndEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                _owner.GetEffectPathKey("start_end"), "AssetBundleCacheAutoDelete", _owner.transform);

            _owner._Shadow.SetActive(true);

            // Nav avoidance and radius come back as the landing clip starts, not when the intro
            // ends.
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

            _state = State.None;

            // Rank 0 is taken as the primary threat. If there is none, the monster only idles and
            // waits.
            if (_owner._ThreatLevelList.GetTargetByRank(0) != null)
            {
                bool _targeting = true;

                // In party play, a client that is not the net master only turns to face the
                // target. Starting combat and choosing the target happen only on the master.
                if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party &&
                    SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
                {
                    _targeting = false;
                }

                // Uses the monster's own height, so the turn is horizontal only.
                _owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x,
                    _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));

                if (_targeting == true)
                {
                    _owner.StartCombat(true);
                    _owner.ChangeTarget(_owner._ThreatLevelList.GetTargetByRank(0));
                }
            }

            _owner.IgnoreMovingDebuff(false);
            _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop);

            // Wait takes over from here; the None set above lasts only within this call.
            _state = State.Wait;
        }
    }

    // This method waits until combat is enabled and then moves on to the next state.
    protected void UpdateWait()
    {
        // Polled every frame until _IsAbleCombat is true. With neither monster-order master nor
        // party net master, the monster goes to ActorReadyOrder; otherwise it goes to
        // ActorNextActionThink.
        if (_owner._IsAbleCombat == true)
        {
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
        // The flag prevents a restore before the backup exists, as when Leave runs during Ready or
        // Play_Start. It also prevents a second restore after UpdatePlayLoop has already done one.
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
        // Restores nav first, then clears effects, the debuff flag and avoidance priority,
        // covering an exit from any sub-state.
        ReturnNav();

        _state = State.None;
        DestroyEffects();
        _owner.IgnoreMovingDebuff(false);

        _owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
    }

    // This section describes a handler method responsible for managing incoming messages from other components.
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // Only an Other event keyed "land" is consumed, which turns detection on; every other
        // event falls through to the base handler.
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
