/*
 * Runs the drake's breath skill in three phases. StartSkillAnimation reads the breath length and
 * hit interval from the skill's table row once, then plays the start clip. Update moves from Start
 * to Loop when that clip ends, from Loop to End after the breath time has passed, and from End to
 * AttackDelay when the end clip ends. While looping, the drake turns toward its target and sends
 * itself an Attack event at each interval, and OnMessage turns that event into buffs spread from a
 * point below the head. SpawnParticle events create the three fire effects, which the Clean
 * methods and Leave delete.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoonDrakeSkillAction3State : MonsterSkillStateBase
{
    protected State _state;
    protected float _curBreathTime;
    /// <summary>
    /// Null means the table values have not been read yet. StartSkillAnimation fills it once and
    /// UpdateLoop reads .Value, so the Loop phase relies on StartSkillAnimation having run first.
    /// </summary>
    protected float? _maxBreathTime = null;
    protected Transform _headTrans;
    protected SimpleParticle _startParticle;
    protected SimpleParticle _loopParticle;
    protected SimpleParticle _endParticle;
    /// <summary>
    /// Counts down to the next Attack event; because it starts at 0, the first loop frame fires one
    /// at once.
    /// </summary>
    protected float _curatkTime = 0.0f;
    protected float _attackTime = 0.10f;
    /// <summary>
    /// Fixed world rotation and scale that SetFloorTrans applies to the plane_floor child of the
    /// fire effects.
    /// </summary>
    protected Vector3 _floorRotation = new Vector3(359.4624f, 359.9964f, 0.004256693f);
    protected Vector3 _floorScale = Vector3.one * 0.03f;
    protected enum State
    {
        Start,
        Loop,
        End,
        
    }
    public MoonDrakeSkillAction3State(MonsterRootBase owner)
        : base(owner)
    {
    }

    #region animation
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }
    #endregion

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        if (_maxBreathTime == null)
        {
            int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill3_code");
            // proj_lifevalue becomes the breath duration, compared against summed deltaTime
            // seconds, and proj_tic becomes the interval between hits; an interval of 0 or less
            // becomes 0.2.
            _maxBreathTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "proj_lifevalue");
            _attackTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "proj_tic");
            if (_attackTime <= 0.0f)
                _attackTime = 0.2f;
        }

        if (_headTrans == null)
        {
            _headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
        }

        // With no target, the skill is abandoned for NextActionThink before any phase is set or
        // any animation is played.
        if (_owner._TargetObject == null)
        {
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
            return;
        }

        _state = State.Start;
        _owner._MoveController.Stop();
        // _TargetPosition is captured once here, and _IsLookAttacker stays false until Leave sets
        // it back to true.
        _owner._TargetPosition = _owner._TargetObject.transform.position;
        _owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once);
        _curBreathTime = 0;
        _curatkTime = 0;
        _owner._IsLookAttacker = false;
    }

    protected void UpdateStart()
    {
        if (_owner._AnimationController._IsPlaying == false)
        {
            CleanStartStateEffect();
            _state = State.Loop;
            _owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
        }
    }

    protected void UpdateLoop()
    {
        // The duration check comes before time is added, so the phase ends on the first frame
        // after the total reaches the limit. Example: a limit of 2.0 and a tick of 0.2 at 60
        // frames per second give an Attack on the first loop frame and then about every 12 frames,
        // roughly 10 in all.
        if (_curBreathTime >= _maxBreathTime.Value)
        {
            CleanLoopStateEffect();
            ChangeEndState();
            return;
        }

        _curBreathTime += Time.deltaTime;
        _curatkTime -= Time.deltaTime;
        _owner.RotationTrace(_owner._TargetObject, 48.5f);
        if (_curatkTime <= 0.0f)
        {
            _curatkTime = _attackTime;
            // The Attack event carries the current clip name and is sent through the owner; the
            // Attack case in OnMessage below handles that event type.
            _owner.OnMessage
                (
                _owner,
                new AnimationEvent
                (   _owner._AnimationController._CurrentClipName,
                    AnimationEventType.Attack
                )
                );
        }
    }
    protected void ChangeEndState()
    {
        _state = State.End;
        _owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
    }

    protected void UpdateEnd()
    {
        if (_owner._AnimationController._IsPlaying == false)
        {
            CleanEndStateEffect();
            _owner.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
        }
    }

    public override void Update()
    {
        // The target delay updates every frame. While _checkStartDelay is set, only the base delay
        // runs and the phases wait.
        base.UpdateTargetDelay();
        if (_checkStartDelay == true)
        {
            base.UpdateDelay();
            return;
        }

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

    /// <summary>
    /// Each Clean method deletes its particle by hash code through ParticleManager and clears the
    /// field, so a second call does nothing.
    /// </summary>
    protected void CleanStartStateEffect()
    {
        if (_startParticle != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_startParticle.GetHashCode());
            _startParticle = null;
        }
    }

    protected void CleanLoopStateEffect()
    {
        if (_loopParticle != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_loopParticle.GetHashCode());
            _loopParticle = null;
        }
    }

    protected void CleanEndStateEffect()
    {
        if (_endParticle != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_endParticle.GetHashCode());
            _endParticle = null;
        }
    }

    /// <summary>
    /// Deletes all three effects so that a breath cut short by another state change leaves no fire
    /// behind. It also stops movement and navigation and lets the drake look at attackers again.
    /// </summary>
    public override void Leave()
    {
        base.Leave();
        CleanStartStateEffect();
        CleanLoopStateEffect();
        CleanEndStateEffect();

        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);
        _owner._IsLookAttacker = true;
    }

    #region OnMessage
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isConsumed = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animEvent = evt as AnimationEvent;
                    switch (animEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // Each hit sends a fresh clone of the skill's buff list, passed to
                                // SetSendBuffEvents, from the head's x and z at the drake's own
                                // height. This needs _headTrans, which StartSkillAnimation finds.
                                List<BuffEvent> buffList = GameUtil.CloneBuffList(_BuffEvents);
                                _owner.SetSendBuffEvents(buffList);
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs
                                (
                                    buffList,
                                    new Vector3(_headTrans.position.x,_owner.transform.position.y, _headTrans.position.z)
                                );
                                isConsumed = true;
                            }
                            break;
                        case AnimationEventType.SpawnParticle:
                            {
                                switch (animEvent._KeyName)
                                {
                                    case "3_fire_start":
                                        // The key is lowercased and resolved by the owner's
                                        // GetEffectPathKey, so elite drakes get the boss ids; the
                                        // effect is created with _headTrans.
                                        _startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()),
                                                                                                                Constants.AssetCacheType.AssetBundleNoCache, _headTrans);
                                        if (_startParticle != null)
                                        {
                                            Transform floor = GameUtil.FindTransformByName(_startParticle.transform, "plane_floor");
                                            if (floor != null)
                                            {
                                                SetFloorTrans(floor);
                                            }
                                        }

                                        isConsumed = true;
                                        break;
                                    case "3_fire":
                                        // The loop effect is created only while none exists, so
                                        // repeated 3_fire events during the loop keep a single
                                        // effect; the start and end cases assign a new effect each
                                        // time.
                                        if (_loopParticle == null)
                                        {
                                            _loopParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()),
                                                                                                                    Constants.AssetCacheType.AssetBundleNoCache, _headTrans);
                                            if(_loopParticle != null)
                                            {
                                                Transform floor = GameUtil.FindTransformByName(_loopParticle.transform, "plane_floor");
                                                if (floor != null)
                                                {
                                                    SetFloorTrans(floor);
                                                }
                                            }
                                        }
                                        isConsumed = true;
                                        isConsumed = true;
                                        break;
                                    case "3_fire_end":
                                        // The end effect uses the auto-delete cache type and gets
                                        // no floor placement.
                                        _endParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()),
                                                                                                                Constants.AssetCacheType.AssetBundleCacheAutoDelete, _headTrans);
                                        isConsumed = true;
                                        break;
                                }
                            }
                            break;
                    }
                }
                break;
        }
        if (isConsumed == true)
            return true;

        return base.OnMessage(senderObj, evt);
    }
    #endregion

    /// <summary>
    /// Sets the floor transform to the fixed rotation and scale, then casts a 0.2-long ray down
    /// from 0.1 above the drake against the FieldBottom layer. It places the floor 0.07 below the
    /// hit point, or 0.07 below the drake when nothing is hit. Example: a drake at y 1.0 with
    /// ground at 0.95 gives a floor at y 0.88.
    /// </summary>
    protected void SetFloorTrans(Transform trans)
    {
        trans.rotation = Quaternion.Euler(_floorRotation);
        trans.localScale = _floorScale;

        RaycastHit hit;
        if (Physics.Raycast(_owner.transform.position + Vector3.up * 0.1f, Vector3.down, out hit, 0.2f, 1 << LayerMask.NameToLayer("FieldBottom")))
        {
            trans.position = hit.point + new Vector3(0, -0.07f, 0);
        }
        else
        {
            trans.position = _owner.transform.position + new Vector3(0, -0.07f, 0);
        }
    }
}
