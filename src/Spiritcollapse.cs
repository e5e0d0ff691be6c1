/*
 * Runs a single-animation wizard skill that lands two kinds of hit and can queue a follow-up
 * attack. Enter rolls the critical check, grants invincibility scaled by attack speed and spawns
 * two effects, which Leave removes through CleanEffect. While the clip plays, OnMessage queues one
 * follow-up on the hero's Attack_1 input, spawns a self-destroying blast and applies buffs on
 * Attack events. When the clip stops, Update picks the next state from the queued flag and the
 * owner's control mode.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;
using OBTARIX;

public class Spiritcollapse : WizardSkillBase
{
    /// <summary>
    /// Set at most once per Enter, when a follow-up attack is queued. Update reads it when the clip
    /// ends, and further inputs are swallowed while it is set.
    /// </summary>
    protected bool _isNextAttack = false;

    protected Transform _attackSocketTrans;

    private SimpleEffect _effect1;
    private SimpleEffect _effect2;
    private SimpleEffect _boomEffect;

    public Spiritcollapse()
    {
        _AnimationFileName = "skill04_001";
        _SkillCodeCount = 2;
    }

    /// <summary>
    /// Lets other code run the base Enter alone, without this class's critical check, invincibility
    /// and effects.
    /// </summary>
    public void CallSkillBaseEnter()
    {
        base.Enter();
    }

    /// <summary>
    /// Registers three shared assets for the current effect level; a level outside 1 to 4 registers
    /// none.
    /// </summary>
    public override void PrepareAssets()
    {
        switch (_effectLevel)
        {
            case 1:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565913);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565914);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565915);
                break;
            case 2:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566009);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566010);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566011);
                break;
            case 3:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566109);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566110);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566111);
                break;
            case 4:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566132);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566133);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566134);
                break;
        }
    }

    /// <summary>
    /// Creates and deletes, one at a time, each effect that Enter and OnMessage use; null results
    /// are skipped.
    /// </summary>
    public override void PreLoadEffects()
    {
        SimpleEffect preLoadEffect = null;
        preLoadEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill_004_1"), "AssetBundleCacheNoDelete");
        if (preLoadEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(preLoadEffect.GetHashCode());
        }
        preLoadEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill_004_2"), "AssetBundleCacheNoDelete");
        if (preLoadEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(preLoadEffect.GetHashCode());
        }
        preLoadEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill_004_boom"), "AssetBundleCacheNoDelete");
        if (preLoadEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(preLoadEffect.GetHashCode());
        }
    }

    public override void Enter()
    {
        // 크리티컬 판정
        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);

        // 무적
        float invincible_time = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        // No invincibility is granted when the table value is zero or less. Above attack speed 1
        // the time shrinks, e.g. 2 s at 1.6 gives 1.25 s; at or below 1 it is never lengthened.
        if(invincible_time > 0f)
        {
            if (_wizardRoot._AtkSpeed > 1f)
            {
                invincible_time /= _ownerRoot._AtkSpeed;
            }
            _wizardRoot.SetInvincible(invincible_time);
        }

        _DefaultAvoidancePriority = 35;



        base.Enter();

        // Cleared after base.Enter, so every use starts with no follow-up queued.
        _isNextAttack = false;

        // _effect1 is moved under the effect manager's transform, while _effect2 is left as
        // created at the wizard's transform; CleanEffect deletes both.
        _effect1 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill_004_1"), "AssetBundleCacheNoDelete", _wizardRoot.transform);
        _effect1.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
        _effect2 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill_004_2"), "AssetBundleCacheNoDelete", _wizardRoot.transform);
    }

    public override void Leave()
    {
        base.Leave();

        // The blast effect is not removed here; it destroys itself after its clip length.
        CleanEffect();
    }


    /// <summary>
    /// Deletes each effect that exists and nulls its field, so a second call does nothing.
    /// </summary>
    protected override void CleanEffect()
    {
        if (_effect1 != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect1.GetHashCode());
            _effect1 = null;
        }
        if (_effect2 != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect2.GetHashCode());
            _effect2 = null;
        }
    }

    /// <summary>
    /// Polls skill input every frame and leaves the state once the clip has stopped.
    /// </summary>
    public override void Update()
    {
        CheckSKillInput();

        if (!_ownerRoot._AnimationController._IsPlaying)
        {
            // An auto-playing hero, an AI hero or an AI puppet goes to the auto attack or auto
            // idle state. Any other owner goes to ActorAttack if a follow-up is queued, and
            // otherwise to _nextStateID.
            if (_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
            {
                if (_isNextAttack)
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerAttack);
                }
                else
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerIdle);
                }
            }
            else if(_ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet())
            {
                if (_isNextAttack)
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerAttack);
                }
                else
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerIdle);
                }
            }
            else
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

        // Runs every frame, including the frame on which the state changes.
        UpdateStiff();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool retValue = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.InputActionEvent:
                    // Only the hero queues follow-ups; other owners' input goes to the base. The
                    // first Attack_1 press made while input is allowed and IsEnabledNextCombo
                    // agrees queues one; once one is queued, every later input event is consumed
                    // so the base does not act on it.
                    if (_ownerRoot.IsHero())
                    {
                        if (!_isNextAttack)
                        {
                            InputActionEvnet inputActionEvnet = (evt as InputActionEvnet);
                            if (inputActionEvnet != null && inputActionEvnet._actionCode == (int)OBTARIX.InputManager.Code.ActionControlCode.Attack_1)
                            {
                                if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow)
                                {
                                    if (_ownerRoot.IsEnabledNextCombo())
                                    {
                                        _isNextAttack = true;
                                        retValue = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            retValue = true;
                        }
                    }
                    break;
                case CommonEventType.AnimationEvent:
                    AnimationEvent animEvent = (evt as AnimationEvent);
                    switch (animEvent._AniEventType)
                    {
                        // SetShakeValue and SpawnEffect leave retValue false, so the base also
                        // receives them.
                        case AnimationEventType.SetShakeValue:
                            break;
                        case AnimationEventType.SpawnEffect:
                            // The blast spawns 0.02 units in front of the wizard and is set to
                            // destroy itself after its clip length.
                            Vector3 pos = _wizardRoot.transform.position;
                            pos += _wizardRoot.transform.forward * 0.01f * 2f;

                            _boomEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill_004_boom"), "AssetBundleCacheNoDelete", pos);
                            _boomEffect.SelfDestroy(_boomEffect.GetClipLength());
                            break;
                        case AnimationEventType.Attack:

                            // Key 0 applies the _MyCode buffs with the default search. Any other
                            // key applies the _MyCode + 100 buffs from a point 0.02 units ahead,
                            // along the owner's facing. The hit sense plays only if something was
                            // hit.
                            if(animEvent._KeyIndex == 0)
                            {
                                int myCode = _MyCode;
                                List<BuffEvent> buffEvents = GameUtil.GetBuffs(myCode, _wizardRoot);
                                SetDamageValue(buffEvents, 1);

                                List<ObjectBase> hitMonsters = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);


                                if (hitMonsters.Count > 0)
                                {
                                    PlayHittingSense(true, false);
                                }
                            }
                            else
                            {
                                int myCode = _MyCode + 100;
                                List<BuffEvent> buffEvents = GameUtil.GetBuffs(myCode, _wizardRoot);
                                SetDamageValue(buffEvents, 1);

                                Vector3 pos2 = _wizardRoot.transform.position + _wizardRoot.transform.forward * 0.02f;
                                List<ObjectBase> hitMonsters = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, pos2, _owner.transform.forward);

                                if (hitMonsters.Count > 0)
                                {
                                    PlayHittingSense(true, false);
                                }
                            }


                            // Every Attack event is consumed, whatever its key.
                            retValue = true;
                            break;
                    }
                    break;
            }
        }

        if (retValue)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
    #region StateMachine


    #endregion
}
