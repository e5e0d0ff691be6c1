/*
 * Runs a single-shot archer skill that can be cast again once as a follow-up. The Attack event
 * with key index 1 applies the buffs and marks the shot as having hit its attack point. If a hero
 * then leaves the state with cooldown clear and enough MP, Leave opens a two-second window and
 * highlights the skill. Casting again inside the window ends it. ManualUpdate counts it down, and
 * when it runs out, or when MP is too low after a cast, ResetShot's steps set the cooldown and
 * remove the highlight.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class SwiftShot : ArcherSkillBase
{
    /// <summary>
    /// True while the follow-up window is open; Enter skips the critical check then.
    /// </summary>
    protected bool _isComboCheck;
    /// <summary>
    /// Set by the attack event, read and cleared in Leave; without it, leaving does not open a
    /// window.
    /// </summary>
    protected bool _isComboAllow;
    protected bool _isHighLight;
    protected SimpleEffect _skillEffect;

    /// <summary>
    /// Length of the follow-up window in seconds, copied into _elapsedTime by Leave.
    /// </summary>
    protected float _time = 2.0f;

    public SwiftShot()
    {
        _AnimationFileName = "skill07_001";
    }

    public override void PrepareAssets()
    {
        switch (_effectLevel)
        {
            case 1:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565220);
                break;

            case 2:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565313);
                break;

            case 3:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565414);
                break;

            case 4:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565435);
                break;
        }

        OBTARIX.Assets.Instance.AddSharingCombatAsset(453826);
    }

    /// <summary>
    /// 이펙트 프리로드
    /// </summary>
    public override void PreLoadEffects()
    {
        SimpleEffect se = null;
        se = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("skill_007_e_lv" + _effectLevel), "AssetBundleCacheNoDelete");
        if (null != se)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(se.GetHashCode());
        }
    }

    public override void Enter()
    {
        if (!_isComboCheck)
        {
            // The critical check runs only for a fresh cast, not for the follow-up.
            GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, 1);
        }

        if (_ownerRoot.IsHero())
        {
            _isHighLight = false;
            SetHighLightEffect(_isHighLight);
            // Casting while the window is running ends it, so there is only one follow-up per
            // window.
            if (_elapsedTime > 0)
            {
                _elapsedTime = 0;
                _isComboCheck = false;
            }

            CleanEffect();

            float animtime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1.0f / _ownerRoot._AtkSpeed);

            // Input for the next state is accepted from _skillInputAllowTime before the scaled
            // clip ends until the clip ends.
            StartInputCheckForNextState(animtime - _skillInputAllowTime, animtime);

            _ownerRoot.MoveInputProcess();

            if (false == SingletonGameObjectBase<FieldPlayManager>.Instance._IsNonNeedMp)
            {
                AddMp(-_NeedMp);
            }

            _ownerRoot._MoveController.Stop();

            _ownerRoot._AnimationController.Play(_AnimationFileName, _ownerRoot._AtkSpeed, WrapMode.Once, false);

            // Checked after the MP cost is paid: if the rest cannot pay for another shot, the
            // window is closed and the cooldown starts now.
            if (_NeedMp > System.Convert.ToInt32(_ownerRoot._CurrentMp))
            {
                ResetShot();
            }

        }
        else
        {   // 아바타 및 AUTO
            base.Enter();
        }

        // 일반공격 몬스터에게 밀리지 않기
        if (_orgAvoidancePriority == -1)
        {
            // Applied only when no original avoidance priority is stored (−1), using the default
            // priority value as it stands.
            _ArcherRoot.SetSuperArmor(true);

            _orgAvoidancePriority = _ArcherRoot._NavAgentController._Agent.avoidancePriority;
            _ArcherRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
        }
    }

    public override void ManualUpdate()
    {
        if (_ownerRoot.IsHero())
        {
            // combo check
            if (_isComboCheck && _elapsedTime > 0)
            {
                // Counts the window down each frame; at zero it closes, the cooldown starts and
                // the highlight goes off.
                _elapsedTime -= Time.deltaTime;
                if (_elapsedTime <= 0)
                {
                    _elapsedTime = 0;
                    _isComboCheck = false;
                    SetCoolTime(1.0f);
                    _isHighLight = false;
                    SetHighLightEffect(_isHighLight);
                }
            }
        }
    }

    public override void Leave()
    {
        base.Leave();

        if (_ownerRoot.IsHero())
        {
            if (_isComboAllow)
            {
                _isComboAllow = false;
                // A window opens only if the cooldown is over and current MP covers the cost, so
                // the follow-up can actually be cast.
                if (_RemainCoolTime <= 0 && _NeedMp <= System.Convert.ToInt32(_ownerRoot._CurrentMp))
                {
                    _elapsedTime = _time;
                    _isComboCheck = true;
                    _isHighLight = true;
                    SetHighLightEffect(_isHighLight);
                }
            }
        }
    }

    /// <summary>
    /// Same closing steps as the timed end of the window, used when MP runs short after a cast.
    /// </summary>
    protected void ResetShot()
    {
        _elapsedTime = 0;
        _isComboCheck = false;
        SetCoolTime(1.0f);
        _isHighLight = false;
        SetHighLightEffect(_isHighLight);
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isMsgProcessed = false;

        if (null != evt)
        {

            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent animationEvent = evt as AnimationEvent;
                        switch (animationEvent._AniEventType)
                        {
                            case AnimationEventType.SpawnEffect:
                                {
                                    switch (animationEvent._KeyName.ToLower())
                                    {
                                        case "skill_007_e":
                                            {
                                                // Front
                                                _skillEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("skill_007_e_lv" + _effectLevel), "AssetBundleCacheNoDelete", _ArcherRoot.transform);
                                                // The effect is moved under the EffectManager
                                                // object, gets the archer as owner and removes
                                                // itself when its clip ends.
                                                _skillEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                                _skillEffect.SetOwner(_ArcherRoot);
                                                _skillEffect.SelfDestroy(_skillEffect.GetClipLength());
                                                isMsgProcessed = true;
                                            }
                                            break;
                                    }
                                }
                                break;

                            case AnimationEventType.Attack:
                                {
                                    switch (animationEvent._KeyIndex)
                                    {
                                        case 1:
                                            {
                                                //콤보 가능한 상태가 되었다.
                                                _isComboAllow = true;

                                                // Marks the follow-up as earned and applies a cloned
                                                // buff set, with damage values set, to automatically
                                                // chosen targets; hit feedback plays only on at
                                                // least one hit.
                                                List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_BuffEvents);
                                                this.SetDamageValue(buffEvents);

                                                List<ObjectBase> hitTargetList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);
                                                if (hitTargetList.Count > 0)
                                                {
                                                    PlayHittingSense();
                                                }
                                                isMsgProcessed = true;

                                            }
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        if (false == isMsgProcessed)
        {
            // Events not handled here go to the base skill.
            return base.OnMessage(senderObj, evt);
        }

        return isMsgProcessed;
    }

}
