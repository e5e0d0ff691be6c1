/*
 * Runs the archer's roll as a state. Enter picks a forward or backward clip, spends mana, stops
 * movement and plays the clip scaled by attack speed. It also opens input windows near the clip's
 * end and sets invincibility from the data table's "unbeatable" value. In PvP field, infinity and
 * boss relay scenes that invincibility is kept in _invTime, counted down by Update and enforced
 * only by OnMessage refusing buff events; other scenes hand it to SetInvincible. Update leaves the
 * state once the clip stops, and OnMessage spawns the evasion and dodge effects, passing any event
 * it does not consume to the base class.
 */
using UnityEngine;
using System;

using MsgPack;
using MsgPack.Serialization;

using OBTARIX;
using HS.Input;
using HS.Input.Controller;

using static ProudNetClient;

public class ArcherRollSkill : ArcherSkillBase, IRollSkill
{
    /// <summary>
    /// Clip names chosen in Enter: the forward roll uses the "_b" clip and the backward roll uses
    /// the plain one.
    /// </summary>
    protected string _fowardAniName = "skill_000_b";
    protected string _backAniName = "skill_000";

    /// <summary>
    /// Cleared on every Enter; when true at the end of the clip, Update moves to an attack state
    /// instead of idle or _nextStateID.
    /// </summary>
    protected bool _isNextAttack = false;
    /// <summary>
    /// Seconds of invincibility left, used only in the scene types listed at the end of Enter;
    /// Update counts it down, OnMessage reads it and Leave zeroes it.
    /// </summary>
    protected float _invTime = 0.0f;
    /// <summary>
    /// Step length along the ground for the probe in the "dodge01" handler, also used as that
    /// probe's navmesh sample radius.
    /// </summary>
    protected float _checkDelta = 0.007f;
    
    /// <summary>
    /// Roll direction; Enter overwrites it from move input when the owner is a hero, so a value
    /// from SetDirection only survives for other owners.
    /// </summary>
    protected bool _isFowardRoll = false;

    #region IRollSkill
    /// <summary>
    /// Has an effect only when the owner is not a hero, because Enter recomputes the direction for
    /// heroes.
    /// </summary>
    public void SetDirection(bool forward)
    {
        this._isFowardRoll = forward;
    }

    public bool IsForwardDirection()
    {
        return _isFowardRoll;
    }

    /// <summary>
    /// The roll always reports that it may overlap.
    /// </summary>
    public override bool IsOverLap()
    {
        return true;
    }

    /// <summary>
    /// AI-controlled heroes cannot use the roll; every other owner can.
    /// </summary>
    public override bool IsUseAble()
    {
        if (_ownerRoot.IsAIHero())
        {
            return false;
        }

        return true;
    }
    #endregion

    /// <summary>
    /// Runs only ArcherSkillBase.Enter, skipping the clip choice, mana cost and invincibility set
    /// up by this class's Enter.
    /// </summary>
    public void CallSkillBaseEnter()
    {
        base.Enter();
    }

    /// <summary>
    /// Registers the shared combat assets this skill needs, by numeric code, before it is used.
    /// </summary>
    public override void PrepareAssets()
    {
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550125);

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565205);
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565206);
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453827);
    }

    /// <summary>
    /// Each effect and particle the roll spawns later is created once and deleted at once with zero
    /// delay, so the same keys have gone through the managers before OnMessage asks for them in
    /// play.
    /// </summary>
    public override void PreLoadEffects()
    {
        SimpleEffect effect = null;
        SimpleParticle particle = null;

        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("dodge01"));
        if (effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
        }

        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("dodge02"));
        if (effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
        }

        particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.Evasion));
        if (particle != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode(), 0.0f);
        }
    }

    public override void Enter()
    {
        // Heroes roll forward while MoveInputProcess reports movement input and backward
        // otherwise.
        if (_ownerRoot.IsHero())
        {
            if (_ownerRoot.MoveInputProcess() == true)
                _isFowardRoll = true;
            else
                _isFowardRoll = false;
        }

        if (_isFowardRoll)
        {
            _AnimationFileName = _fowardAniName;
        }
        else
        {
            _AnimationFileName = _backAniName;
        }

        // Old effects are cleared, mana is spent and movement is stopped before the new clip
        // starts.
        CleanEffect();

        AddMp(-_NeedMp);

        _ownerRoot._MoveController.Stop();

        // Playback follows attack speed and is halved by the slow-animation flag; for example,
        // _AtkSpeed 1.2 with the flag set plays at 0.6.
        float animationSpeed = _ArcherRoot._AtkSpeed;
        if (_ArcherRoot._bSlowAnimation == true)
        {
            animationSpeed *= 0.5f;
        }

        _ownerRoot._AnimationController.Play(_AnimationFileName, animationSpeed, WrapMode.Once, false);

        // Cooldown is a fixed one second, whatever the attack speed.
        SetCoolTime(1.0f);

        // Real duration is clip length divided by speed; for example, a 0.8 s clip at speed 0.6
        // lasts about 1.33 s.
        float animationTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1.0f / animationSpeed);

        // Input for the next state is accepted only in the last _skillInputAllowTime seconds of
        // the scaled clip.
        StartInputCheckForNextState(animationTime - _skillInputAllowTime, animationTime);

        _isNextAttack = false;

        // The input controller's window spans 0.25 s on each side of the clip end; with a 1.33 s
        // clip that is about 1.08 s to 1.58 s.
        SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(animationTime - 0.25f, animationTime + 0.25f);

        if (_ownerRoot.IsEnabledNextCombo())
        {
            _ownerRoot.SetNextComboTime(animationTime + 0.25f);
        }

        // Seconds of invincibility for this skill code, cast to float; zero or less means none is
        // granted.
        float invincibleTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        if (invincibleTime > 0.0f)
        {
            // Only attack speeds above 1 shorten invincibility, for example 0.5 s at speed 1.25
            // becomes 0.4 s; slower speeds never lengthen it.
            float tickSpeed = _ArcherRoot._AtkSpeed;
            if (tickSpeed > 1.0f)
            {
                invincibleTime /= tickSpeed;
            }
        }

        // In these three scene types the time is held locally and takes effect only through the
        // buff filter in OnMessage; every other scene applies it to the archer directly.
        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.PvpField:
            case SceneType.ModeInfinity:
            case SceneType.ModeBossRelay:
                _invTime = invincibleTime;
                break;
            default:
                _ArcherRoot.SetInvincible(invincibleTime);
                break;
        }
    }

    public override void Update()
    {
        // Counts down toward zero or slightly below, which OnMessage treats as expired.
        if (_invTime > 0.0f)
        {
            _invTime -= Time.deltaTime;
        }

        // Skill input is polled every frame, before the clip-end check can change state.
        CheckSKillInput();

        // The exit happens on the first frame the clip is no longer playing.
        if (_ownerRoot._AnimationController._IsPlaying == false)
        {
            // Auto-play mode, AI heroes and AI puppets go to the auto-player states, and
            // _isNextAttack picks attack over idle.
            if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto || _ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet())
            {
                if (_isNextAttack)
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerAttack);
                }
                else
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerIdle, true, 0.0f);
                }
            }
            else if (_ownerRoot.IsPuppet() == false)
            {
                // Manually controlled non-puppets go to ActorAttack or to _nextStateID; puppets
                // outside auto control stay in this state here.
                if (_isNextAttack)
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.ActorAttack, true, false);
                }
                else
                {
                    _ownerRoot.ChangeState(_nextStateID);
                }
            }
        }

        // Stiffness is updated every frame, including the frame a state change was requested.
        UpdateStiff();
    }

    /// <summary>
    /// Zeroing _invTime after base.Leave ensures leftover invincibility cannot block buffs once the
    /// roll is over; the AfterRollSkill passive fires last.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

        _invTime = 0.0f;

        _ownerRoot.PassiveExecution(Passive.ConditionType.AfterRollSkill, _ownerRoot);
    }

    /// <summary>
    /// A true local flag means the event was consumed here and the base class never sees it.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool test = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.BuffEvent:
                    {
                        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
                        {
                            case SceneType.PvpField:
                            case SceneType.ModeInfinity:
                            case SceneType.ModeBossRelay:
                                {
                                    BuffEvent tBuffEvent = (BuffEvent)evt;

                                    // Buffs pass to the base handler when invincibility has run
                                    // out or the buff comes from a SpecialObject; otherwise they
                                    // are swallowed unless CheckInvincibleTakeBuff says this buff
                                    // must still land.
                                    if ((_invTime <= 0.0f) || (tBuffEvent._Owner is SpecialObject))
                                    {
                                        test = false;
                                    }
                                    else
                                    {
                                        if (_ownerRoot.CheckInvincibleTakeBuff(tBuffEvent._BuffCode) == true)
                                        {
                                            test = false;
                                        }
                                        else
                                        {
                                            test = true;
                                        }
                                    }
                                }
                                break;
                            default:
                                test = false;
                                break;
                        }
                    }
                    break;
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent tAniEvent = (AnimationEvent)evt;

                        switch (tAniEvent._AniEventType)
                        {
                            case AnimationEventType.SpawnParticle:
                                {
                                    // Key names are matched in lower case, so keys differing only
                                    // in case are handled alike.
                                    switch (tAniEvent._KeyName.ToLower())
                                    {
                                        case "evasion":
                                            {
                                                // The evasion particle follows the archer's
                                                // transform and plays at attack speed; the event
                                                // counts as consumed even if creation failed.
                                                SimpleParticle tEvasion = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.Evasion), Constants.AssetCacheType.AssetBundleCacheNoDelete.ToString(), _ArcherRoot.transform);

                                                if (tEvasion != null)
                                                {
                                                    tEvasion.SetPlaySpeed(_ArcherRoot._AtkSpeed);
                                                }

                                                test = true;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case AnimationEventType.SpawnEffect:
                                {
                                    switch (tAniEvent._KeyName.ToLower())
                                    {
                                        case "dodge01":
                                            {
                                                bool canAttack = true;
                                                Vector3 destPos;

                                                // Points behind the archer are probed from
                                                // _checkDelta up to 0.057 in steps of _checkDelta;
                                                // with 0.007 that is eight samples (0.007 to 0.056),
                                                // and one point off the navmesh cancels the effect.
                                                for (float i = _checkDelta; i <= 0.057f;)
                                                {
                                                    destPos = _ownerRoot.transform.position - (_ownerRoot.transform.forward * i);
                                                    UnityEngine.NavMeshHit hit;

                                                    if (UnityEngine.NavMesh.SamplePosition(destPos, out hit, _checkDelta, UnityEngine.NavMesh.AllAreas) == false)
                                                    {
                                                        canAttack = false;
                                                        break;
                                                    }

                                                    i += _checkDelta;
                                                }

                                                // The effect is spawned on the archer and then moved
                                                // under the effect manager's object, so it is no
                                                // longer carried by the archer's transform.
                                                if (canAttack == true)
                                                {
                                                    SimpleEffect tEffect01
                                                        = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey(tAniEvent._KeyName.ToLower()),
                                                            Constants.AssetCacheType.AssetBundleCacheNoDelete.ToString(),
                                                            _ArcherRoot.transform);

                                                    tEffect01.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                                }

                                                // The event is consumed even when the navmesh check
                                                // suppressed the effect.
                                                test = true;
                                            }
                                            break;
                                        case "dodge02":
                                            {
                                                // Unlike "dodge01", this effect has no navmesh check
                                                // and stays attached to the archer.
                                                SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey(tAniEvent._KeyName.ToLower()),
                                                    Constants.AssetCacheType.AssetBundleCacheNoDelete.ToString(),
                                                    _ArcherRoot.transform);

                                                test = true;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;
            }
        }

        // Consumed events stop here; all others, including unmatched keys and other event types,
        // go to the base class.
        if (test == true)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}
