/*
 * Runs the knight's roll as a state. Enter spends MP, plays the roll clip once at attack-speed
 * scale, starts the cooldown, opens input windows near the clip's end and grants invincibility for
 * a time read from the data table. In PvP field, infinity and boss-relay scenes that invincibility
 * is kept locally in _invTime: Update counts it down and OnMessage applies it by swallowing
 * incoming buff events. In other scenes it goes to the owner's SetInvincible. OnMessage can also
 * queue a follow-up attack from input action 1, Update changes state once the clip stops, and
 * Leave zeroes _invTime and fires the after-roll passive.
 */
using UnityEngine;
using Constants;

public class KnightRollSkill : KnightSkillBase, IRollSkill
{
    /// <summary>
    /// Roll direction flag. In this class it is only written by SetDirection and read by
    /// IsForwardDirection.
    /// </summary>
    protected bool _isFowardRoll = true;
    /// <summary>
    /// Set by OnMessage when action 1 arrives inside the allowed input window. When the clip ends,
    /// Update reads it to pick an attack state over idle or the next state. Enter resets it on
    /// every roll.
    /// </summary>
    protected bool _isNextAttack = false;
    /// <summary>
    /// Remaining scene-local invincibility in seconds. Only a positive value makes OnMessage
    /// swallow buffs, and Leave zeroes it.
    /// </summary>
    protected float _invTime;

    public KnightRollSkill()
    {
        _AnimationFileName = "skill00";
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

    public override bool IsUseAble()
    {
        // AI heroes are refused; every other owner may use the roll.
        if (_ownerRoot.IsAIHero()) return false;

        return true;
    }

    public override void PrepareAssets()
    {
        OBTARIX.Assets.Instance.AddSharingCombatAsset(453924);
    }

    public override void PreLoadEffects()
    {
        // The particle is created under the same cache key that the evasion animation event uses
        // in OnMessage. It is deleted with zero delay, so its asset is loaded before the first
        // roll without the particle staying in the scene.
        SimpleParticle sParticle = ParticleManager.Instance.CreateParticle(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.Evasion), "AssetBundleCacheNoDelete", _ownerRoot.transform);
        if (sParticle != null) ParticleManager.Instance.DeleteParticle(sParticle.GetHashCode(), 0.0f);
    }

    public override void Enter()
    {
        CleanEffect();
        _ownerRoot.MoveInputProcess(null);

        AddMp(-_NeedMp);
        _ownerRoot._MoveController.Stop();

        // Attack speed 1.2 with slow animation gives a scale of 0.6, so the clip plays slower than
        // at normal speed.
        float fTimeScale = _knightRoot._AtkSpeed;
        if (_knightRoot._bSlowAnimation)
            fTimeScale *= 0.5f;

        _ownerRoot._AnimationController.Play(_AnimationFileName, fTimeScale, WrapMode.Once, false);

        SetCoolTime();

        _isNextAttack = false;
        // Real play time is the clip length divided by the scale: a 1.0 s clip at scale 2 gives
        // 0.5 s. Both input windows below are anchored to this value.
        float fTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1f / fTimeScale);
        StartInputCheckForNextState(fTime - _skillInputAllowTime, fTime);       // 스킬 입력에 따른 다음 스테이트 쿠다 체크.
        // Global input is allowed from 0.25 s before to 0.25 s after the clip ends, so a tap just
        // after the roll still counts in OnMessage.
        InputController.Instance.StartInputAllowCheck(fTime - 0.25f, fTime + 0.25f);

        // 무적. 영웅은 프레임 기반으로 데미지 체크. 따라서 일정 시간동안 데미지 처리하지 않는 방식으로 무적.

        if (_ownerRoot.IsEnabledNextCombo())
        {
            // The combo deadline gets the same 0.25 s grace past the clip end.
            _ownerRoot.SetNextComboTime(fTime + 0.25f);
        }

        float fInvTime = (float)OBTARIX.DataTable.Instance.GetData(_MyCode, "unbeatable");
        if (fInvTime > 0.0f)
        {
            // This uses the owner's raw attack speed, not the halved slow-animation scale. For
            // example, 0.6 s at speed 1.5 becomes 0.4 s, while speed 0.8 leaves 0.6 s.
            float fAtkSpeed = _ownerRoot._AtkSpeed;
            if (fAtkSpeed > 1f) fInvTime /= fAtkSpeed;  // 공속이 1보다 크면 타임을 나누어 줌.
        }
        switch(SceneManager.Instance._CurrentSceneType)
        {
            case SceneType.PvpField:	
            case SceneType.ModeInfinity:
			case SceneType.ModeBossRelay:
                // In these scenes the owner is not made invincible. A zero or negative table value
                // also lands here and then blocks nothing.
                _invTime = fInvTime;
                break;
            default:
                _ownerRoot.SetInvincible(fInvTime); 
                break;
        }
    }

	public override void Update ()
    {
		if(_invTime > 0.0f)
		{
			// The countdown only runs while the value is positive, so it can dip slightly below
			// zero on the last frame; OnMessage treats that as expired.
			_invTime -= Time.deltaTime;
		}
        CheckSKillInput();
        // State changes wait until the roll clip has finished playing.
        if (!_ownerRoot._AnimationController._IsPlaying)
        {
            if (GameInfo.Instance._autoPlayType == AutoPlayType.Auto || _ownerRoot.IsAIHero() ||
                _ownerRoot.IsAIPuppet())
            {
                // Auto-play and AI-driven owners go to the auto attack state if a follow-up was
                // queued, otherwise to auto idle.
                if (_isNextAttack)
                {
                    _ownerRoot.ChangeState(ObjectState.AutoPlayerAttack);
                }
                else
                {
                    _ownerRoot.ChangeState(ObjectState.AutoPlayerIdle, true, 0f);
                }
            }
            else if (!_ownerRoot.IsPuppet())
            {
                // Manual, non-puppet owners go to the attack state when a follow-up was queued, or
                // else to _nextStateID. Puppets that are not AI-driven do not change state here.
                if (_isNextAttack)
                {
                    _ownerRoot.ChangeState(ObjectState.ActorAttack, true, false);
                }
                else
                {
                    _ownerRoot.ChangeState(_nextStateID);
                }
            }
        }

        // Runs every frame, including the frame that requested a state change.
        UpdateStiff();
    }

    public override void Leave()
    {
        base.Leave();
		// Ends local invincibility so buffs are no longer swallowed after the roll.
		_invTime = 0.0f;
        _ownerRoot.PassiveExecution(Passive.ConditionType.AfterRollSkill, _ownerRoot);
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool ret = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.BuffEvent:
                    // The buff is swallowed only when all of these hold: local invincibility is
                    // still running, the buff's owner is not a SpecialObject, and
                    // CheckInvincibleTakeBuff does not let this buff code through. Outside these
                    // three scenes every buff returns false.
                    switch (SceneManager.Instance._CurrentSceneType)
                    {
                        case SceneType.PvpField:
                        case SceneType.ModeInfinity:
						case SceneType.ModeBossRelay:
                            {
                                BuffEvent buffInfo = (BuffEvent)evt;
                                if ((_invTime <= 0f) || (buffInfo._Owner is SpecialObject))
                                {
                                    ret = false;
                                }
                                else
                                {
                                    if (_ownerRoot.CheckInvincibleTakeBuff(buffInfo._BuffCode))
                                    {
                                        ret = false;
                                    }
                                    else
                                    {
                                        ret = true;
                                    }
                                }
                            }
                            break;
                        default:
                            ret = false;
                            break;
                    }
                    
                    break;
                case CommonEventType.InputActionEvent:
                    if (_ownerRoot.IsHero())
                    {
                        // Once a follow-up is queued, further input events are reported as handled
                        // without any change, so only the first one counts.
                        if (!_isNextAttack)
                        {
                            InputActionEvnet inputActionEvent = evt as InputActionEvnet;
                            if (inputActionEvent != null)
                            {
                                switch (inputActionEvent._actionCode)
                                {
                                    case 1:
                                        // Action 1 queues an attack only inside the input window
                                        // opened in Enter, and only when the owner allows a next
                                        // combo.
                                        if (InputController.Instance._IsInputAllow && _ownerRoot.IsEnabledNextCombo())
                                        {
                                            _isNextAttack = true;
                                            ret = true;
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            ret = true;
                        }
                    }
                    break;
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.SpawnParticle:
                            // The key match is case-insensitive, and the evasion particle is
                            // attached to the owner's transform.
                            switch (aniEvent._KeyName.ToLower())
                            {
                                case "evasion":
									ParticleManager.Instance.CreateParticle(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.Evasion), "AssetBundleCacheNoDelete", _ownerRoot.transform);
                                    ret = true;
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }

        // This method never falls back to base.OnMessage, so any unhandled event returns false.
        return ret;
    }
}
