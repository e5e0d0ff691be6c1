/*
 * Runs a three-phase guard skill: a start clip, then a timed loop, then an end clip, after which
 * the owner changes to attack delay. StartSkillAnimation resets the phase to Start, stops
 * movement, reads the loop length from the data table and spawns a shield effect. Once the start
 * delay is over, Update advances Start, Loop and End by polling the animation controller and a
 * countdown. During Loop, skill or normal-attack buffs from a hostile group that hit from the
 * front turn the owner toward the source and push it backward. In every phase, damage buffs spawn
 * a block effect and play a sound, and Leave deletes all three effects.
 */
using UnityEngine;

public class HobGoblinMinionSkillAction2State : MonsterSkillStateBase
{
    public HobGoblinMinionSkillAction2State(MonsterRootBase owner) : base(owner)
    {
    }

    /// <summary>
    /// Push distance and time, read from the data table on the first frontal hit and reused
    /// afterwards; null means not read yet, and Leave does not clear them, so they carry over to
    /// later entries of this state.
    /// </summary>
    protected float? _oustDisatance;
    protected float? _oustTime;

    protected enum State
    {
        Start, Loop, End,
    }

    /// <summary>
    /// Current phase stepped by Update; StartSkillAnimation puts it back to Start each time the
    /// skill begins.
    /// </summary>
    protected State _state = State.Start;

    /// <summary>
    /// _loopStateTime is the full loop length; _curLoopStateTime counts down from it while the
    /// phase is Loop.
    /// </summary>
    protected float? _loopStateTime;
    protected float _curLoopStateTime;

    /// <summary>
    /// Effects owned by this state; Leave deletes each one still set and nulls the field.
    /// </summary>
    protected SimpleEffect _effect;
    protected SimpleEffect _shieldEffect;
    protected SimpleEffect _blockEffect;

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        _state = State.Start;
        _owner._MoveController.Stop();
        _owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once);

        // Finds the owner's skill-2 code, then reads that skill's buff1_tictime column as the loop
        // length.
        int skillNum = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
        _loopStateTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillNum, "buff" + (int)1 + "_tictime");
        // A tick time of zero or less becomes 1, so the loop always runs a positive time; e.g. a
        // table value of 0 gives a one-second loop when counted down by Time.deltaTime.
        if (_loopStateTime != null && _loopStateTime <= 0.0f)
        {
            _loopStateTime = 1.0f;
        }

        _shieldEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_loop"), "AssetBundleCacheAutoDelete", _owner.transform);

        // Each call restarts the countdown from the full loop length.
        _curLoopStateTime = _loopStateTime.Value;
    }

    /// <summary>
    /// Waits for the one-shot start clip to stop, then switches to Loop, spawns the atk02 effect,
    /// reparents it under the effect manager's object and plays the looping clip.
    /// </summary>
    protected void UpdateStart()
    {
        if (_owner._AnimationController._IsPlaying == false)
        {            
            _state = State.Loop;
            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk02"), "AssetBundleCacheAutoDelete", _owner.transform);
            _effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
            _owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
        }
    }

    /// <summary>
    /// Counts down by frame time and switches to End once the counter is at or below zero; e.g. a
    /// 3-second loop at 60 frames per second ends after about 180 frames.
    /// </summary>
    protected void UpdateLoop()
    {
        if (_curLoopStateTime > 0.0f)
        {
            _curLoopStateTime -= Time.deltaTime;       
        }

        if (_curLoopStateTime <= 0.0f)
        {
            ChangeEndState();
        }
    }

    protected void ChangeEndState()
    {
        _state = State.End;
        _owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
    }

    /// <summary>
    /// Leaves for attack delay only when the end clip has stopped and the move controller reports
    /// no outside force, so a push started in OnMessage finishes first.
    /// </summary>
    protected void UpdateEnd()
    {
        if (_owner._AnimationController._IsPlaying == false && _owner._MoveController.HasOutsideForce() == false)
        {
            _owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
        }
    }

    public override void Update()
    {
        // UpdateTargetDelay runs every frame; while _checkStartDelay is set, only the delay
        // advances and the phase logic waits.
        UpdateTargetDelay();

        if (_checkStartDelay)
        {
            UpdateDelay();
        }
        else
        {
            switch (_state)
            {
                case State.Start:
                    UpdateStart();
                    break;

                case State.Loop:
                    UpdateLoop();
                    break;

                case State.End:
                    UpdateEnd();
                    break;
            }
        }
    }

    /// <summary>
    /// Base name for the _start, _loop and _end clips that the phase methods append.
    /// </summary>
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }

    /// <summary>
    /// Calls base Leave first, stops the nav agent with false, then deletes each live effect with a
    /// zero delay by its hash code and clears the field, so a repeated Leave deletes nothing twice.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

        _owner._NavAgentController.Stop(false);

        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0.0f);
            _effect = null;
        }

        if (_shieldEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shieldEffect.GetHashCode(), 0.0f);
            _shieldEffect = null;
        }

        if(_blockEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_blockEffect.GetHashCode(), 0.0f);
            _blockEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // Set when a push-back is applied; the event is then reported as handled and the base
        // handler is skipped.
        bool huntingBackOff = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:

                AnimationEvent aniEvent = evt as AnimationEvent;
                if (aniEvent != null)
                {
                    AnimationEventType type = aniEvent._AniEventType;

                    switch (type)
                    {
                        case AnimationEventType.SpawnEffect:
                            switch (aniEvent._KeyName)
                            {
                                case "atk02":
                                    break;
                            }

                            break;
                    }
                }
                break;

            case CommonEventType.BuffEvent:

                BuffEvent buffEvent = evt as BuffEvent;

                // No push-back happens before the loop starts; it needs the Loop phase, an overlap
                // between the owner's hostile groups and the buff owner's force group, and a skill
                // or normal-attack source.
                if (_state != State.Start)
                {
                    Constants.ForceGroupType groupType = (_owner._HostileForceGroup & buffEvent._Owner._ForceGroup);

                    if (_state == State.Loop && groupType != 0) 
                    {
                        if (buffEvent._SourceType == BuffSourceType.Skill || buffEvent._SourceType == BuffSourceType.NormalAttack)
                        {
                            // The hit position is the buff owner's position unless the event
                            // carries a target position.
                            Vector3 pos = buffEvent._Owner.transform.position;
                            if (buffEvent._TargetPos != null)
                            {
                                pos = buffEvent._TargetPos.Value;
                            }

                            float angle = GameUtil.ContAngle(_owner.transform.forward, (pos - _owner.transform.position).normalized);

                            // The hit counts as frontal when the angle is at most 90 or above 270;
                            // e.g. 45 and 300 pass, while 180 does not.
                            if (angle <= 90.0f || angle > 270.0f)
                            {
                                // Facing the attacker first makes -forward in the push below point
                                // away from it.
                                _owner.transform.LookAt(buffEvent._Owner.transform);
                                if (_oustDisatance == null && _oustTime == null)
                                {
                                    // Distance is the owner's default plus one hundredth of
                                    // buff1_value, e.g. a default of 1 and a value of 50 give 1.5;
                                    // time is the default plus buff1_time.
                                    int skillNum = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
                                    _oustDisatance = _owner._DefaultOustDistance + 0.01f * (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillNum, "buff" + (int)1 + "_value");
                                    _oustTime = _owner._DefaultOustTime + (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillNum, "buff" + (int)1 + "_time");
                                }

                                // An earlier push under the owner's unique code is stopped before
                                // the new backward push of the computed length and time starts.
                                _owner._MoveController.StopOutsideForce(_owner._UniqueCode);
                                _owner._MoveController.ReceiveOutsideForce(true, -_owner.transform.forward, _oustDisatance.Value, _oustTime.Value, _owner._UniqueCode, null, OutsideForce.MoveType.Length);
                                huntingBackOff = true;
                            }
                        }
                    }
                }

                // In any phase, each damage buff replaces the current block effect with a new one
                // set to SelfDestroy after 1.7, and plays a sound.
                if (Buff.IsDamageBuff(buffEvent._BuffCode) == true)
                {
                    if(_blockEffect != null)
                    {
                        SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_blockEffect.GetHashCode(), 0.0f);
                        _blockEffect = null;
                    }

                    _blockEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("block"), "AssetBundleCacheAutoDelete", _owner.transform);
                    _blockEffect.SelfDestroy(1.7f);

                    SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(450806, 1f, false, OBTARIX.Audio.MagnifyType.None);
                }
                break;
        }

        if (huntingBackOff == true)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}
