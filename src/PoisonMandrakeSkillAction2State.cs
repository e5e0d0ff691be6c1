/*
 * Runs a timed, channelled attack in three phases: a one-shot start animation, a looping phase
 * that fires damage ticks, and a one-shot end animation that hands control to the attack-delay
 * state. StartSkillAnimation reads the channel length and tick interval from the data table once,
 * resets the timers and begins the Start phase. Update then advances whichever phase is current.
 * Each tick sends an Attack animation event through the owner, and OnMessage turns that event into
 * buff distribution.
 */
using System;
using Constants;
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

public class PoisonMandrakeSkillAction2State : MonsterSkillStateBase
{
    protected enum State
    {
        Start,
        Loop,
        End,
    }

    /// <summary>
    /// Current phase. StartSkillAnimation sets it back to Start, and UpdateStart and ChangeEndState
    /// move it forward.
    /// </summary>
    protected State _state;
    /// <summary>
    /// Seconds between damage ticks. The first cast replaces it with the table's tic value, and a
    /// value of zero or less becomes 0.2.
    /// </summary>
    protected float _totalDelayTime = 0.1f;
    protected float _curAtkTime;
    /// <summary>
    /// Channel length in seconds. It stays null until the first StartSkillAnimation, so the table
    /// lookup happens once per state instance.
    /// </summary>
    protected float? _maxAtkTime;
    /// <summary>
    /// Countdown to the next tick. It starts at a full interval, so the first tick comes one
    /// interval into the loop rather than at once.
    /// </summary>
    protected float _curDelayTime;
    protected bool _isAttack;
    /// <summary>
    /// Unique codes and area buff codes already hit; each actor takes each area buff only once per
    /// cast, and the list is cleared on leave.
    /// </summary>
    protected List<KeyValuePair<int, int>> _attackedActorSeqs = new List<KeyValuePair<int, int>>();
    protected Transform _spineTrans;
    protected bool _isLookAt;

    /// <summary>
    /// Looping particle for the current cast. A non-null value means it is already spawned, so
    /// UpdateStart will not create a second one.
    /// </summary>
    protected SimpleParticle _spitParticle;
    protected SimpleEffect _skillRangeEff;

    public PoisonMandrakeSkillAction2State(MonsterRootBase owner) 
        : base(owner) {}

    public override void SetActionValue(params object[] args)
    {
        base.SetActionValue(args);
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        // The projectile row named by the skill2 code supplies both the loop length and the tick
        // spacing. For example, a life value of 3 and a tic of 0.5 give five or six ticks,
        // depending on frame timing.
        if(_maxAtkTime == null)
        {
            var proj100009Code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
            _maxAtkTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(proj100009Code, "proj_lifevalue");
            _totalDelayTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(proj100009Code, "proj_tic");
            if(_totalDelayTime <= 0)
                _totalDelayTime = 0.2f;
        }

        if(_spineTrans == null)
            _spineTrans = GameUtil.FindTransformByName(_owner.transform, "Bip01 Spine");
        
        // Without a target the cast is abandoned before any animation or timer is touched, and
        // control returns to the next-action decision.
        if(_owner._TargetObject == null)
        {
            _owner.ChangeState(ObjectState.ActorNextActionThink);
            return;
        }

        _state = State.Start;
        _owner._MoveController.Stop();
        _owner._TargetPosition = _owner._TargetObject.transform.position;
        _owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once);
        _curAtkTime = 0f;
        _curDelayTime = _totalDelayTime;
        _isAttack = false;
        _isLookAt = true;
        // Turned off for the whole cast; Leave sets it back to true.
        _owner._IsLookAttacker = false;
    }

    protected void UpdateStart()
    {
        // The Start phase ends once the one-shot start animation stops playing. The loop animation
        // and its effects begin on that same frame.
        if(!_owner._AnimationController._IsPlaying)
        {
            _state = State.Loop;
            CleanStartStateEffect();
            _owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);

            if(_spitParticle == null)
            {
                var spit = "spit";
                // The long spit variant is chosen when the target is more than 0.02 units away.
                // Without a target the short one is used.
                if(_owner._TargetObject != null && Vector3.Distance(_owner.transform.position, _owner._TargetObject.transform.position) > 0.02f )
                    spit += "_long";

                _spitParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(spit), "AssetBundleCacheAutoDelete", _spineTrans);

                // The range marker is optional and is only spawned when the effect lookup returns
                // a positive key for it.
                if(_owner.GetEffectPathKey("range") > 0)
                {
                    _skillRangeEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("range"), "AssetBundleCacheAutoDelete", _owner.transform);
                }

                // Every particle system in the spit effect is forced to loop so it lasts through
                // the channel; OffLoopStateEffect turns this back off.
                for(int i=0 ; i<_spitParticle._ParticleSystems.Count ; ++i)
                {
                    _spitParticle._ParticleSystems[i].loop = true;
                }
            }
        }
    }

    protected void UpdateLoop()
    {
        // This relies on StartSkillAnimation having set _maxAtkTime. Once the elapsed time reaches
        // it, the effect winds down and the End phase starts without firing another tick.
        if(_curAtkTime >= _maxAtkTime.Value)
        {
            OffLoopStateEffect();
            ChangeEndState();
            return;
        }

        _curAtkTime += Time.deltaTime;
        if(_curDelayTime >= 0)
            _curDelayTime -= Time.deltaTime;

        _owner.RotationTrace(_owner._TargetObject, 48.5f);

        if(_curDelayTime <= 0f)
        {
            // Resetting to the full interval drops any overshoot. With a 0.5 tic, a countdown at
            // 0.01 minus a 0.02 frame restarts at 0.5, not 0.49.
            _curDelayTime = _totalDelayTime;
            // The tick is delivered as an Attack animation event through the owner. This is the
            // event type that OnMessage turns into buff distribution.
            _owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0));
        }
    }

    protected void OffLoopStateEffect()
    {
        if(_spitParticle != null)
        {
            for(int i=0 ; i<_spitParticle._ParticleSystems.Count ; ++i)
            {
                _spitParticle._ParticleSystems[i].loop = false;
            }

            // Moving the particle under the ParticleManager object detaches it from the spine, so
            // the now non-looping emission finishes in place instead of following the body.
            if (_spitParticle.transform != null)
            {
                _spitParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
            }
        }
    }

    protected void CleanStartStateEffect()
    {
        
    }

    /// <summary>
    /// Deletes the spit and range effects by hash code and nulls the fields, so the next cast's
    /// UpdateStart spawns fresh ones.
    /// </summary>
    protected void CleanLoopStateEffect()
    {
        if (_spitParticle != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_spitParticle.GetHashCode());
            _spitParticle = null;
        }

        if (_skillRangeEff != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_skillRangeEff.GetHashCode());
            _skillRangeEff = null;
        }
    }

    protected void CleanEndStateEffect()
    {
        
    }

    protected void ChangeEndState()
    {
        _state = State.End;
        _owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
    }

    /// <summary>
    /// Waits for the one-shot end animation to stop, then hands control to the attack-delay state.
    /// </summary>
    protected void UpdateEnd()
    {
        if(!_owner._AnimationController._IsPlaying)
        {
            _owner.ChangeState(ObjectState.ActorAttackDelay);
        }
    }

    public override void Update()
    {
        // Target-delay handling runs first, and while the start delay is active none of the phases
        // advance.
        UpdateTargetDelay();

        if(_checkStartDelay)
        {
            UpdateDelay();
            return;
        }

        switch(_state)
        {
            case State.Start: UpdateStart(); break;
            case State.Loop: UpdateLoop(); break;
            case State.End: UpdateEnd(); break;
        }
    }

    public override void Leave()
    {
        // Effects are removed and the hit list is cleared on every exit. A cast interrupted
        // mid-loop leaves no looping particle behind, and the next cast can hit the same actors
        // again.
        base.Leave();
        CleanStartStateEffect();
        CleanLoopStateEffect();
        CleanEndStateEffect();
        
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);
        _attackedActorSeqs.Clear();
        _owner._IsLookAttacker = true;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        var wasMsg = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    var aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        // MovingEnd only clears the look-at flag and is not marked handled, so the
                        // base state still receives it.
                        case AnimationEventType.MovingEnd:
                            {
                                _isLookAt = false;
                                break;
                            }
                        case AnimationEventType.SpawnParticle:
                            {
                                string animationKey = aniEvt._KeyName;
                                if (animationKey != null)
                                {
                                    switch (animationKey)
                                    {
                                        // Only the belch key spawns a particle here, attached to
                                        // the owner; any other key falls through to the base
                                        // state.
                                        case "belch":
                                            {
                                                var particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
                                                wasMsg = true;
                                            }
                                            break;
                                    }
                                }

                                break;
                            }

                        case AnimationEventType.Attack:
                            {
                                // Each tick works on fresh clones, so per-tick changes never reach
                                // _BuffEvents. The clones are registered as the owner's outgoing
                                // buffs before distribution.
                                var buffs = GameUtil.CloneBuffList(_BuffEvents);
                                _owner.SetSendBuffEvents(buffs);
                        
                                var buffsCount = buffs.Count;
                                for(int i=0 ; i<buffsCount ; ++i)
                                {
                                    var buffAreaCode = buffs[i]._BuffCode;
                                    switch(buffAreaCode)
                                    {
                                        // For these two area buffs, each target is hit once per
                                        // cast by each and later ticks skip actors already hit; other
                                        // buffs are handed to automatic distribution on every
                                        // tick.
                                        case 330130010:
                                        case 330130014:
                                        {
                                            var targetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffs[i], _owner.transform.position, null);

                                            var targetCount = targetList.Count;
                                            for (int j = 0; j < targetCount; j++)
                                            {
                                                var isContinue = false;
                                                // The pair holds a unique code and a buff code, so
                                                // the check is made per buff: an actor already hit
                                                // by one listed code can still be hit by the other.
                                                // The list is scanned linearly.
                                                if (_attackedActorSeqs.Contains(new KeyValuePair<int, int>(targetList[j]._UniqueCode, buffAreaCode)))
                                                {
                                                    isContinue = true;
                                                }

                                                if (isContinue)
                                                    continue;

                                                _attackedActorSeqs.Add(new KeyValuePair<int, int>(targetList[j]._UniqueCode, buffAreaCode));

                                                SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(targetList[j], buffs[i]);
                                            }
                                        }
                                        break;

                                        default:
                                        {
                                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(buffs[i].Clone());
                                        }
                                        break;
                                    }
                                }
                                wasMsg = true;
                                break;
                            }

                    }
                    break;
                }
        }

        if (wasMsg)
            return true;

        return base.OnMessage(senderObj, evt);
    }




}
