/*
 * Adds wizard behaviour to Skill. WizardSkillBase.Enter turns on super armor, raises the nav
 * agent's avoidance priority, invokes the mana shield passive and resets the combo count, and
 * Leave undoes the armor and the priority change. WizardRollSkill replaces Enter with its own roll
 * setup, which handles direction, timing windows and invincibility. Update, OnMessage and Leave
 * then carry the roll through to the next state.
 */
using UnityEngine;
using System;
using OBTARIX;

public class WizardSkillBase : Skill
{
    /// <summary>
    /// Set in Init from the owner's WizardBase component; Enter, Leave and the helpers below all
    /// use it.
    /// </summary>
    protected WizardBase _wizardRoot;
    public float _shakeValue;
    public float[] _shakeInfo; //x : 가로값 y : 세로값 z : 넓이값 

    /// <summary>
    /// -1 means no priority is saved. Enter saves only when the value is -1, and Leave restores it
    /// and resets it to -1, so a second Enter without a Leave cannot overwrite the saved value with
    /// the raised one.
    /// </summary>
    protected int _orgAvoidancePriority = -1;

    protected int _DefaultAvoidancePriority = (int)Constants.AvoidancePriority.Hero;

    protected int _SkillCodeCount = 1;

    public WizardSkillBase()
    {
    }

    /// <summary>
    /// Sets the shake values before base.Init runs and then looks up the WizardBase, so _wizardRoot
    /// stays unset until Init has been called.
    /// </summary>
    public override void Init(GameObject owner, int skillCode)
    {
        _shakeInfo = new float[3] { 0.05f, 0.04f, 0.04f };

        base.Init(owner, skillCode);

        _wizardRoot = _owner.GetComponent<WizardBase>();
    }

    public override void Enter()
    {
        base.Enter();
        _wizardRoot.SetSuperArmor(true);

        if (_orgAvoidancePriority == -1)
        {
            _orgAvoidancePriority = _wizardRoot._NavAgentController._Agent.avoidancePriority;
            _wizardRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
        }
        ActiveManaShield();
        ResetAttackCount();
    }

    protected void ResetAttackCount()
    {
        _wizardRoot.ResetAttackCount();
    }

    protected void ActiveManaShield()
    {
        if (!_wizardRoot.IsPuppet())
        {
            _wizardRoot.ActiveInvokePassive((int)PassiveTableCode.MAGEPROTECT, _NeedMp);
        }
    }

    /// <summary>
    /// Undoes what WizardSkillBase.Enter set: super armor is turned off, and the avoidance priority
    /// is restored only if one was saved.
    /// </summary>
    public override void Leave()
    {
        GameUtil.ResetPlayerSkillCritical(_ownerRoot);

        base.Leave();
        _wizardRoot.SetSuperArmor(false);

        if (_orgAvoidancePriority != -1)
        {
            _wizardRoot._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
            _orgAvoidancePriority = -1;
        }
    }

    #region WizardSkill

    /// <summary>
    /// Builds the lookup name from name, "_lv" and _EffectLevel to match the level-suffixed cases
    /// in WizardBase.GetEffectPathKey, such as "skill01_lv2", which yields 566000. Names with no
    /// matching case fall back to Player.GetEffectPathKey.
    /// </summary>
    public int GetSkillEffectPath(string name)
    {
        string effectPathName = GameUtil.MakeString(name, "_lv", _EffectLevel);

        return _wizardRoot.GetEffectPathKey(effectPathName);
    }

    #endregion

    /// <summary>
    /// True for AI heroes and AI puppets, and for the hero only while auto play is on and auto
    /// skill use is enabled.
    /// </summary>
    public bool CheckAutoSkill()
    {
        if (_wizardRoot.IsAIHero() || _wizardRoot.IsAIPuppet())
        {
            return true;
        }

        if (_wizardRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto &&
            SingletonBase<GameInfo>.Instance._autoUseSkill)
        {
            return true;
        }
        return false;
    }
}


/// <summary>
/// Its Enter replaces WizardSkillBase.Enter entirely, so super armor, the priority change, the mana
/// shield and the count reset happen only through CallSkillBaseEnter. Leave still runs the base
/// Leave.
/// </summary>
public class WizardRollSkill : WizardSkillBase, IRollSkill
{
    /// <summary>
    /// Set by an Attack_1 input inside the allowed window; when the roll animation ends, it sends
    /// the wizard to an attack state instead of an idle one.
    /// </summary>
    protected bool _isNextAttack;

    //무적 계산.
    protected float _invTime;
    protected float _checkDelta = 0.007f;

    protected SimpleParticle _dashParticle;

    //roll 방향.
    protected string _fowardAniName = "skill_000";
    protected string _backAniName = "skill_000_b";
    /// <summary>
    /// Chosen in Enter from move input, or set through SetDirection; it decides which of roll_front
    /// and roll_back the evasion event spawns.
    /// </summary>
    protected bool _isFowardRoll = true;



    public WizardRollSkill()
    {
        _AnimationFileName = "skill_000";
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
        if (_ownerRoot.IsAIHero())
        {
            return false;
        }

        return true;
    }

    public void CallSkillBaseEnter()
    {
        base.Enter();
    }

    public override void PrepareAssets()
    {
        SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)SkillTableCode.WIZARD_ROLL_FRONT);
        SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)SkillTableCode.WIZARD_ROLL_BACK);
    }

    /// <summary>
    /// Creates each roll particle and deletes it straight away, skipping a null result, so no
    /// particle instance remains after the call.
    /// </summary>
    public override void PreLoadEffects()
    {
        SimpleParticle pm = null;

        pm = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_wizardRoot.GetEffectPathKey("roll_front"), "AssetBundleCacheNoDelete");
        if (pm != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(pm.GetHashCode());
        }

        pm = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_wizardRoot.GetEffectPathKey("roll_back"), "AssetBundleCacheNoDelete");
        if (pm != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(pm.GetHashCode());
        }
    }

    public override void Enter()
    {
        // Move input picks the direction: a true result rolls forward with skill_000, and any
        // other result rolls backward with skill_000_b.
        if (_wizardRoot.MoveInputProcess())
        {
            _isFowardRoll = true;
            _AnimationFileName = _fowardAniName;
        }
        else
        {
            _isFowardRoll = false;
            _AnimationFileName = _backAniName;
        }

        CleanEffect();

        _ownerRoot.MoveInputProcess();
        AddMp(-_NeedMp);

        _ownerRoot._MoveController.Stop();

        float nowAtkSpeed = _wizardRoot._AtkSpeed;
        // Slow animation halves the playback speed, so 1.2 becomes 0.6, and every timing below is
        // derived from this speed.
        if (_wizardRoot._bSlowAnimation == true)
            nowAtkSpeed *= 0.5f;

        _ownerRoot._AnimationController.Play(_AnimationFileName, nowAtkSpeed, WrapMode.Once, false);
        SetCoolTime(1.0f);

        // Real clip length at that speed: a 1.0 second clip played at speed 0.6 lasts about 1.67
        // seconds.
        float clipPlayTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1.0f / nowAtkSpeed);

        // Next-state input is checked during the last _skillInputAllowTime seconds of the clip,
        // and the input allow window spans 0.25 seconds on each side of the clip end.
        StartInputCheckForNextState(clipPlayTime - _skillInputAllowTime, clipPlayTime);
        _isNextAttack = false;
        SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(clipPlayTime - 0.25f, clipPlayTime + 0.25f);

        if (_ownerRoot.IsEnabledNextCombo())
        {
            _ownerRoot.SetNextComboTime(clipPlayTime + 0.25f);
        }

        // The table's invincibility time shrinks only when attack speed is above 1: 0.6 seconds at
        // speed 1.5 becomes 0.4.
        var invTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_MyCode, "unbeatable");
        if (invTime > 0.0f)
        {
            if (_wizardRoot._AtkSpeed > 1f)
            {
                invTime /= _ownerRoot._AtkSpeed;
            }
        }
        // In PvpField, ModeInfinity and ModeBossRelay, the time is kept here and enforced in
        // OnMessage; in every other scene, the wizard itself is made invincible.
        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.PvpField:
            case SceneType.ModeInfinity:
            case SceneType.ModeBossRelay:
                _invTime = invTime;
                break;
            default:
                _wizardRoot.SetInvincible(invTime);
                break;
        }
    }

    /// <summary>
    /// Counts down the local invincibility and waits for the roll clip to stop before choosing the
    /// next state; UpdateStiff runs on every frame either way.
    /// </summary>
    public override void Update()
    {
        if (_invTime > 0.0f)
        {
            _invTime -= Time.deltaTime;
        }

        CheckSKillInput();

        if (!_ownerRoot._AnimationController._IsPlaying)
        {
            // An auto-play hero or an AI owner goes to auto attack or auto idle. A manual owner
            // that is not a puppet goes to ActorAttack or _nextStateID, and a puppet changes no
            // state here.
            if ((_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto) || _ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet())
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
            else
            {
                if (!_ownerRoot.IsPuppet())
                {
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
        }

        UpdateStiff();
    }

    /// <summary>
    /// Removes the dash particle and zeroes the local invincibility so it cannot carry into the
    /// next state, then fires the AfterRollSkill passives.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

        if (_dashParticle != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_dashParticle.GetHashCode());
            _dashParticle = null;
        }

        _invTime = 0.0f;

        _ownerRoot.PassiveExecution(Passive.ConditionType.AfterRollSkill, _ownerRoot);
    }

    /// <summary>
    /// A message handled here returns true without reaching base.OnMessage; anything left unhandled
    /// goes to the base.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isReceived = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.BuffEvent:
                    switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
                    {
                        case SceneType.PvpField:
                        case SceneType.ModeInfinity:
                        case SceneType.ModeBossRelay:
                            BuffEvent buff = evt as BuffEvent;
                            // While local invincibility lasts, a buff whose owner is not a
                            // SpecialObject is swallowed, unless CheckInvincibleTakeBuff says it
                            // must still be taken; all other buffs go to the base.
                            if (_invTime > 0.0f && !(buff._Owner is SpecialObject))
                            {
                                if (_ownerRoot.CheckInvincibleTakeBuff(buff._BuffCode))
                                {
                                    isReceived = false;
                                }
                                else
                                {
                                    isReceived = true;
                                }
                            }
                            else
                            {
                                isReceived = false;
                            }
                            break;
                        default:
                            isReceived = false;
                            break;
                    }
                    break;
                case CommonEventType.InputActionEvent:
                    if (_ownerRoot.IsHero())
                    {
                        // For the hero, only an Attack_1 arriving while input is allowed and the
                        // next combo is enabled queues the attack. Once one is queued, every later
                        // input message is swallowed.
                        if (!_isNextAttack)
                        {
                            InputActionEvnet ev = evt as InputActionEvnet;
                            if (ev != null)
                            {
                                if (ev._actionCode == (int)OBTARIX.InputManager.Code.ActionControlCode.Attack_1)
                                {
                                    if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _ownerRoot.IsEnabledNextCombo())
                                    {
                                        _isNextAttack = true;
                                        isReceived = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            isReceived = true;
                        }
                    }
                    break;
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvent = evt as AnimationEvent;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.SpawnParticle:
                            switch (aniEvent._KeyName.ToLower())
                            {
                                // The evasion key spawns the particle for the current direction,
                                // parented to the wizard, and keeps it so Leave can delete it.
                                case "evasion":
                                    if (_isFowardRoll)
                                    {
                                        _dashParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_wizardRoot.GetEffectPathKey("roll_front"), "AssetBundleCacheNoDelete", _wizardRoot.transform);
                                    }
                                    else
                                    {
                                        _dashParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_wizardRoot.GetEffectPathKey("roll_back"), "AssetBundleCacheNoDelete", _wizardRoot.transform);
                                    }

                                    isReceived = true;
                                    break;
                            }
                            break;

                        case AnimationEventType.SpawnEffect:
                            break;
                    }
                    break;
            }
        }

        if (isReceived)
        {
            return isReceived;
        }

        return base.OnMessage(senderObj, evt);
    }
}
