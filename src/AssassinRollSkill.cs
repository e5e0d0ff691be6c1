/*
 * Runs the roll as a skill state. Enter picks forward or backward, plays the matching clip at
 * attack speed, spends _NeedMp, sets a one-second cooldown and opens input windows near the clip's
 * end. Update waits for the clip to finish, then changes to an attack, idle or next state
 * depending on auto play, AI control and whether an attack was queued. OnMessage queues that
 * attack from hero input and spawns the dash particle on the "dash" animation event. In three
 * scene types it also swallows buff events while _invTime is positive.
 */
using UnityEngine;
using System;

public class AssassinRollSkill : AssassinSkillBase, IRollSkill
{
    /// <summary>
    /// Remaining seconds of buff immunity checked in OnMessage. Update counts it down and Leave
    /// clears it.
    /// </summary>
    protected float _invTime;
    protected float _checkDelta = 0.005f;
    /// <summary>
    /// Dash particle spawned by the animation event, held so Leave can delete it.
    /// </summary>
    protected SimpleParticle _dashParticle = null;
    protected string _fowardAniName = "skill_000";
    protected string _backAniName = "skill_000_b";

    /// <summary>
    /// Set when attack input arrives in the allowed window; decides whether the roll ends in an
    /// attack state.
    /// </summary>
    protected bool _isNextAttack = false;

    /// <summary>
    /// Roll direction. For the hero, Enter overwrites it from move input; for other owners it keeps
    /// the value from SetDirection.
    /// </summary>
    protected bool _isFowardRoll = false;

    public override void PrepareAssets()
    {
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570115);    
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570116);	
    }


    /// <summary>
    /// Creates each roll particle with the AssetBundleCacheNoDelete tag and deletes it at once. A
    /// null result is skipped.
    /// </summary>
    public override void PreLoadEffects()
    {
        SimpleParticle particle = null;
        particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_AssassinRoot.GetEffectPathKey("roll_front"), "AssetBundleCacheNoDelete", null, null, null, null);
        if (particle != null)
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode(), 0f);

        particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_AssassinRoot.GetEffectPathKey("roll_back"), "AssetBundleCacheNoDelete", null, null, null, null);
        if (particle != null)
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode(), 0f);
    }


    public void SetDirection(bool forward)
    {
        _isFowardRoll = forward;
    }

    public bool IsForwardDirection()
    {
        return _isFowardRoll;
    }

    public override bool IsOverLap()
    {
        return true;
    }

    /// <summary>
    /// AI heroes cannot use the roll; every other owner can.
    /// </summary>
    public override bool IsUseAble()
    {
        if (_ownerRoot.IsAIHero() == true)
            return false;

        return true;
    }

    /// <summary>
    /// Enter does not call base.Enter, so AssassinSkillBase's super armor, critical check and
    /// avoidance-priority change are not applied on a roll. base.Leave still runs, and its -1 check
    /// leaves the avoidance priority as it is.
    /// </summary>
    public override void Enter()
    {
        if (_AssassinRoot.IsHero() == true)
        {
            // Holding a move input rolls forward; no input rolls backward.
            if (_ownerRoot.MoveInputProcess() == true)
            {
                _isFowardRoll = true;
            }
            else
            {
                _isFowardRoll = false;
            }
        }

        if(_isFowardRoll == true)
            _AnimationFileName = _fowardAniName;
        else
            _AnimationFileName = _backAniName;

        AddMp(-_NeedMp);

        _ownerRoot._MoveController.Stop();

        // Slow mode halves the attack speed, for example 1.2 becomes 0.6.
        float aniSpeed = _AssassinRoot._AtkSpeed;
        if (_AssassinRoot._bSlowAnimation == true)
        {
            aniSpeed *= 0.5f;
        }

        _ownerRoot._AnimationController.Play(_AnimationFileName, aniSpeed, WrapMode.Once);

        SetCoolTime(1f);

        // Clip play time scaled by speed. For example, 0.9 at speed 0.6 gives 1.5; the windows
        // below are measured from this value.
        float playTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1f / aniSpeed);
        // Skill input is checked from _skillInputAllowTime before the end until the end.
        StartInputCheckForNextState(playTime - _skillInputAllowTime, playTime);
        
        // Cleared after the windows open, so an attack queued in an earlier roll does not carry
        // over.
        _isNextAttack = false;

        // Input is allowed from 0.25 s before to 0.25 s after the clip ends, for example 1.25 to
        // 1.75 for a 1.5 roll.
        SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(playTime - 0.25f, playTime + 0.25f);

        // The next combo stays open until 0.25 s after the roll, and only if the owner allows a
        // next combo.
        if (_ownerRoot.IsEnabledNextCombo() == true)
        {
            _ownerRoot.SetNextComboTime(playTime + 0.25f);
        }
        
        // Invincibility time from the data table, shortened only when attack speed exceeds 1. For
        // example, 0.6 at speed 1.5 becomes 0.4.
        float unbeatable = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        if (unbeatable > 0)
        {
            float spd = _AssassinRoot._AtkSpeed;
            if (spd > 1.0f)
                unbeatable /= spd;

            _AssassinRoot.SetInvincible(unbeatable);
        }
    }

    public override void Update()
    {
        if (_invTime > 0f)
        {
            _invTime -= Time.deltaTime;
        }

        CheckSKillInput();

        // Nothing changes state until the roll clip ends. Auto play, AI heroes and AI puppets go
        // to the auto states. A manual non-puppet goes to ActorAttack or _nextStateID. Other
        // puppets stay in this state.
        if (_ownerRoot._AnimationController._IsPlaying == false)
        {
            if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto || _ownerRoot.IsAIHero() == true || _ownerRoot.IsAIPuppet() == true)
            {               
                if (_isNextAttack == true)
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerAttack);
                }
                else
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerIdle, true, 0f);
                }
            }
            else if(_ownerRoot.IsPuppet() == false)
            {
                if (_isNextAttack == true)
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.ActorAttack, true, false);
                }
                else
                {
                    _ownerRoot.ChangeState(_nextStateID);
                }                
            }
        }

        UpdateStiff();
    }

    /// <summary>
    /// Clears the dash particle and the immunity time so they do not outlast the state.
    /// </summary>
    public override void Leave()
    {
        base.Leave();
        if (_dashParticle != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_dashParticle.GetHashCode());
            _dashParticle = null;
        }
        _invTime = 0f;

        // Passives tied to finishing a roll fire after that cleanup.
        _ownerRoot.PassiveExecution(Passive.ConditionType.AfterRollSkill, _ownerRoot);
    }

    /// <summary>
    /// Returns true when the roll handles the event; anything not consumed goes to the base
    /// handler.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isConsumed = false;
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.BuffEvent:
                    switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
                    {
                        // Immunity applies only in these three scene types; elsewhere buff events
                        // always reach the base handler.
                        case global::SceneType.PvpField:
                        case global::SceneType.ModeInfinity:
                        case global::SceneType.ModeBossRelay:
                            {
                                BuffEvent bevt = evt as BuffEvent;
                                // A buff is let through when immunity has run out, when it comes
                                // from a SpecialObject, or when the owner's invincibility check
                                // accepts its code; otherwise it is swallowed.
                                if (_invTime <= 0f || bevt._Owner is SpecialObject)
                                {
                                    isConsumed = false;
                                }
                                else if (_ownerRoot.CheckInvincibleTakeBuff(bevt._BuffCode) == true)
                                {
                                    isConsumed = false;
                                }
                                else
                                {
                                    isConsumed = true;
                                }
                            }
                            break;
                        default:
                            isConsumed = false;
                            break;
                    }

                    break;
                case CommonEventType.InputActionEvent:
                    // Only the hero queues attacks. The first event with action code 1, arriving
                    // while input is allowed and combos are enabled, sets _isNextAttack. Once it
                    // is set, every later input event is consumed.
                    if (_ownerRoot.IsHero() == true)
                    {
                        if (_isNextAttack == false)
                        {
                            InputActionEvnet ievt = evt as InputActionEvnet;
                            if (ievt != null && ievt._actionCode == 1
                                && SingletonGameObjectBase<InputController>.Instance._IsInputAllow == true
                                && _ownerRoot.IsEnabledNextCombo() == true)
                            {
                                _isNextAttack = true;
                                isConsumed = true;
                            }
                        }
                        else
                        {
                            isConsumed = true;
                        }
                    }
                    break;
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent aevt = evt as AnimationEvent;

                        AnimationEventType evtType = aevt._AniEventType;
                        switch (evtType)
                        {
                            case AnimationEventType.SpawnParticle:
                                // Key names are compared case-insensitively, and only "dash" is
                                // handled. The particle is created with the assassin's transform.
                                switch (aevt._KeyName.ToLower())
                                {
                                    case "dash":
                                        if (_isFowardRoll == true)
                                        {
                                            _dashParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_AssassinRoot.GetEffectPathKey("roll_front"),
                                                "AssetBundleCacheNoDelete", _AssassinRoot.transform);
                                        }
                                        else
                                        {
                                            _dashParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_AssassinRoot.GetEffectPathKey("roll_back"),
                                                "AssetBundleCacheNoDelete", _AssassinRoot.transform);
                                        }
                                        isConsumed = true;
                                        break;
                                }
                                break;
                        }
                        break;
                    }
            }
        }

        if (isConsumed == true)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}
