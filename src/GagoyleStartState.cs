/*
 * Plays the opening sequence as a sub-state machine advanced by Update. Ready waits for
 * _IsAbleCombat, then starts the start clip and effects; Play_Start waits for that clip; Play_Loop
 * holds a looping clip for one second; Play_End plays the closing clip for 1.5 seconds and then
 * picks the next state. For the loop, the nav agent's obstacle avoidance and radius are turned off
 * and the originals saved, and ReturnNav or Leave puts them back. Gagoyle registers this state as
 * ActorStart when no start state exists yet.
 */
using UnityEngine;
using Protocol;
using Constants;

public class GagoyleStartState : BaseMonsterState
{
    /// <summary>
    /// Phases are stepped in declaration order by Update; None stops all stepping once Play_End has
    /// chosen the next state.
    /// </summary>
    public enum State
    {
        None = -1,
        Ready,
        Play_Start,
        Play_Loop,
        Play_End,
    }

    /// <summary>
    /// Effects owned by this state and removed in DestroyEffects; the head link effect goes to the
    /// owner's _additoryEffects instead.
    /// </summary>
    private SimpleEffect _startEffect;
    private SimpleEffect _startEndEffect;
    private SimpleEffect _linkLArm;
    private SimpleEffect _linkWing1;
    private SimpleEffect _linkWing2;

    /// <summary>
    /// _startTime counts down the start clip; _loopDelay times the loop hold and is then reloaded
    /// for the end clip.
    /// </summary>
    private float _startTime;
    private float _loopDelay;

    protected State _state = State.None;
    float _LoopTime = 1.0f;

    /// <summary>
    /// Nav agent values saved in Play_Start; _isBackUpNav marks that a restore is still owed.
    /// </summary>
    protected UnityEngine.ObstacleAvoidanceType _oriType;
    protected float _oriRadius;
    protected bool _isBackUpNav;

    public GagoyleStartState(MonsterRootBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        // Each Enter resets the phase, the loop timer and the backup flag, so a fresh run doesn't
        // restore stale nav values.
        _state = State.Ready;
        
        _owner._AnimationController.Play("start_idle", WrapMode.ClampForever);

        _loopDelay = _LoopTime;

        _isBackUpNav = false;

        // Moving debuffs stay ignored until Play_End finishes or the state is left.
        _owner.IgnoreMovingDebuff(true);

        _owner._NavAgentController.avoidancePriority = 0;   // - 시작모션 동안에는 다른 몬스터들이 피해갈 필요가 없음.
    }

    public override void Update()
    {
        // One phase runs per frame; phases set _state themselves, so a change takes effect on the
        // next Update.
        switch(_state)
        {
            case State.Ready:
                {
                    UpdateReady();
                }
                break;
            case State.Play_Start:
                {
                    UpdatePlayStart();
                }
                break;
            case State.Play_Loop:
                {
                    UpdatePlayLoop();
                }
                break;
            case State.Play_End:
                {
                    UpdatePlayEnd();
                }
                break;
        }
    }

    void AttachEffects()
    {
        // The start effect sits on the root, while the link effects are parented to bones found by
        // exact name.
        _startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_start"), "AssetBundleCacheAutoDelete", _owner.transform);


        Transform tfHead = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
        Transform tfLArm = GameUtil.FindTransformByName(_owner.transform, "Bip001 L UpperArm");
        Transform tfWing1 = GameUtil.FindTransformByName(_owner.transform, "wing003");
        Transform tfWing2 = GameUtil.FindTransformByName(_owner.transform, "wing003(mirrored)");


        SimpleEffect se = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_link_head"), "AssetBundleCacheAutoDelete", tfHead);
        // Held by the owner, so DestroyEffects below does not remove this one.
        _owner._additoryEffects.Add(se);

        _linkLArm = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_link_arm"), "AssetBundleCacheAutoDelete", tfLArm);
        _linkWing1 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_link_wing1"), "AssetBundleCacheAutoDelete", tfWing1);
        _linkWing2 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_link_wing2"), "AssetBundleCacheAutoDelete", tfWing2);
    }

    void DestroyEffects()
    {
        // Each effect is deleted by hash code and its field nulled, so a repeat call from Leave
        // skips fields already cleared.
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
        // Ready repeats this check each frame, so the start pose from Enter holds until the owner
        // can fight.
        if (_owner._IsAbleCombat == false)
        {
            return;
        }

        // Play returns the clip duration, used as the Play_Start timeout.
        float timeout = _owner._AnimationController.Play("start_start", WrapMode.ClampForever);

        _startTime = timeout;

        AttachEffects();

        _state = State.Play_Start;
    }

    protected void UpdatePlayStart()
    {
        _startTime -= Time.deltaTime;

        // The phase ends when either the timeout runs out or the controller reports the clip
        // stopped, whichever comes first.
        if (_startTime <= 0.0f || _owner._AnimationController._IsPlaying == false)
        {
            _owner._AnimationController.Play("start_loop", WrapMode.Loop);

            _state = State.Play_Loop;

            DestroyEffects();

            _owner._Shadow.SetActive(false);

            // Originals are saved before the override so ReturnNav can undo it; with avoidance off
            // and radius 0 the agent ignores other agents during the loop.
            _oriType = _owner._NavAgentController.obstacleAvoidanceType;
            _owner._NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
            _oriRadius = _owner._NavAgentController.radius;
            _owner._NavAgentController.radius = 0f;
            _isBackUpNav = true;
        }
    }

    protected void UpdatePlayLoop()
    {
        // With _LoopTime at 1.0 the loop holds for one second, after which the same timer is
        // reloaded with 1.5 s for the end clip.
        _loopDelay -= Time.deltaTime;

        if (_loopDelay <= 0.0f)
        {
            _state = State.Play_End;

            _loopDelay = 1.5f;

            _owner._AnimationController.Play("start_end", WrapMode.ClampForever);
            _startEndEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_end"), "AssetBundleCacheAutoDelete", _owner.transform);

            _owner._Shadow.SetActive(true);

            // Restoring here, at the start of the end clip, brings avoidance back while the
            // monster lands.
            ReturnNav();
        }
    }

    protected void UpdatePlayEnd()
    {
        _loopDelay -= Time.deltaTime;

        if (_loopDelay <= 0.0f)
        {
            _owner.IgnoreMovingDebuff(false);   // - 시작 모션이 끝났으니 다시 넉백을 가능하도록 한다.
            _state = State.None;

            // Only the top-ranked threat target is used; with none, facing and combat start are
            // skipped.
            if (_owner._ThreatLevelList.GetTargetByRank(0) != null)
            {
                // isLock turns false only in party play with no net master, where the monster
                // faces the target without starting combat.
                bool isLock = true;    

                if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party)
                {
                    if (SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == null)
                    {
                        isLock = false;
                    }
                }
                // The look point keeps the owner's height, so the turn is about the vertical axis
                // only.
                _owner.transform.LookAt(new Vector3( _owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));

                if (isLock == true)
                {
                    _owner.StartCombat();
                    _owner.ChangeTarget(_owner._ThreatLevelList.GetTargetByRank(0));
                }
            }

            // The next state is chosen straight after the end clip, with no wait phase:
            // ActorReadyOrder when this client is not the monster order master and there is no net
            // master, ActorNextActionThink otherwise.
            if (!SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == null)
            {
                _owner.ChangeState(ObjectState.ActorReadyOrder);
                return;
            }

            _owner.ChangeState(ObjectState.ActorNextActionThink);
        }
    }

    protected void ReturnNav()
    {
        // Writes the saved values back only if Play_Start stored them, and clears the flag so it
        // happens once.
        if (_isBackUpNav)
        {
            _owner._NavAgentController.obstacleAvoidanceType = _oriType;
            _owner._NavAgentController.radius = _oriRadius;
            _isBackUpNav = false;
        }
    }

    /// <summary>
    /// Leaving in any phase undoes Enter and Play_Start: nav settings, owned effects, the debuff
    /// ignore and the avoidance priority all return to their normal values.
    /// </summary>
    public override void Leave()
    {
        ReturnNav();

        _state = State.None;
        
        DestroyEffects();

        _owner.IgnoreMovingDebuff(false);   // - 시작 모션이 끝났으니 다시 넉백을 가능하도록 한다.

        _owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
    }

    /// <summary>
    /// A "land" animation event of type Other is consumed with no further action; all other events
    /// go to the base handler.
    /// </summary>
    public override bool OnMessage(System.Object senderObj, BaseEvent evt)
    {
        bool completeFunc = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent animationEvent = evt as AnimationEvent;

                switch (animationEvent._AniEventType)
                {
                    case AnimationEventType.Other:
                        {
                            switch (animationEvent._KeyName)
                            {
                                case "land":
                                    {
                                        completeFunc = true;
                                    }
                                    break;
                            }
                        }
                        break;
                }
                break;
        }

        if (completeFunc == true)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}
