/*
 * Fires a fan of arrow effects: the count is _arrowCount plus (_effectLevel - 1), spaced _rotation
 * degrees apart and centred on the archer's facing. Attack events whose sender is one of these
 * effects search around its "D_arrow001" transform; on a hit they spawn a bomb particle and remove
 * that arrow. They then apply the skill-plus-100 buffs once per target found, at full damage for a
 * first hit and half for a repeat within _totalTickTime seconds. _attackedObjects records those
 * recent hits and Update ages them out. Move input keeps being processed from Enter until the
 * arrows fire, and Leave deletes whatever effects remain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using MsgPack;
using MsgPack.Serialization;

using OBTARIX;
using HS.Input;
using HS.Input.Controller;

using static ProudNetClient;

public class MultiShot : ArcherSkillBase
{
    /// <summary>
    /// One recently hit target and the seconds left in which another hit on it counts as a repeat.
    /// </summary>
    public class AttackedObject
    {
        public ObjectBase _Object;
        public float _CurTickTime;
    }

    /// <summary>
    /// Recent hits, aged every Update and cleared in Leave.
    /// </summary>
    protected List<AttackedObject> _attackedObjects = new List<AttackedObject>();

    protected SimpleEffect _skillEffect = null;
    protected List<SimpleEffect> _arrowEffects = new List<SimpleEffect>();

    /// <summary>
    /// _rotation is the angle in degrees between neighbouring arrows, _totalTickTime the repeat-hit
    /// window, and _arrowCount the volley size at effect level 1.
    /// </summary>
    protected float _rotation = 15.0f;
    protected float _totalTickTime = 0.2f;
    protected int _arrowCount = 5;

    public MultiShot()
    {
        _AnimationFileName = "skill04_001";

        _SkillCodeCount = 2;
    }                

    /// <summary>
    /// Matches targets by _UniqueCode: a known target gets its timer reset to the full window and
    /// returns true, and an unknown one is appended with a full timer and returns false, so steady
    /// hits keep extending the window.
    /// </summary>
    protected bool ResetOrAdd(ObjectBase obj)
    {
        bool found = false;
        for (int i = 0, cnt = _attackedObjects.Count; i < cnt; i++)
        {
            if (_attackedObjects[i]._Object._UniqueCode == obj._UniqueCode)
            {
                _attackedObjects[i]._CurTickTime = _totalTickTime;
                found = true;
                break;
            }
        }

        if (found == false)
        {
            AttackedObject tNew = new AttackedObject();
            tNew._Object = obj;
            tNew._CurTickTime = _totalTickTime;
            _attackedObjects.Add(tNew);            
        }

        return found;
    }

    /// <summary>
    /// Each effect level from 1 to 4 registers three asset codes; any other level registers only
    /// the common code after the switch.
    /// </summary>
    public override void PrepareAssets()
    {        
        switch (_effectLevel)
        {
            case 1:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565215);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565214);

                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565202);
                break;
            case 2:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565308);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565307);

                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565301);
                break;
            case 3:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565408);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565407);

                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565401);
                break;
            case 4:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565427);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565428);

                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565429);
                break;
        }

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453820);
    }

    /// <summary>
    /// Creates as many arrow effects and bomb particles as one full volley at this level, then
    /// deletes them all with zero delay.
    /// </summary>
    public override void PreLoadEffects()
    {
        SimpleEffect effect = null;

        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill_004_e_lv" + _effectLevel));
        if (effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
        }

        List<SimpleEffect> effectList = new List<SimpleEffect>();
        List<SimpleParticle> particleList = new List<SimpleParticle>();
        // For example, effect level 3 gives 5 + 2 = 7 arrows.
        int arrowCount = _arrowCount + (_effectLevel - 1);
        for (int i = 0; i < arrowCount; ++i)
        {
            effectList.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("arrow_shell_lv" + _effectLevel)));
            particleList.Add(SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_ArcherRoot.GetEffectPathKey("bomb_effect_lv" + _effectLevel)));
        }

        for (int i = effectList.Count - 1; i >= 0; --i)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effectList[i].GetHashCode(), 0.0f);
        }
        for (int i = particleList.Count - 1; i >= 0; --i)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particleList[i].GetHashCode(), 0.0f);
        }
    }

    public override void Enter()
    {
        // The critical check runs before base.Enter, and the flag set afterward keeps movement
        // input active until the arrows fire.
        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);

        base.Enter();

        _ArcherRoot.isAttackInputUpdate = true;
    }

    public override void Update()
    {
        // Base update runs before the hit timers are aged.
        base.Update();

        // Iterating backward lets entries be removed without skipping the next one; null entries
        // and targets whose window has run out are dropped.
        for (int i = _attackedObjects.Count - 1; i >= 0; --i)
        {
            if (_attackedObjects[i] == null)
            {
                _attackedObjects.Remove(_attackedObjects[i]);
            }
            else
            {
                _attackedObjects[i]._CurTickTime -= Time.deltaTime;

                if (_attackedObjects[i]._CurTickTime <= 0.0f)
                {
                    _attackedObjects.Remove(_attackedObjects[i]);
                }
            }
        }

        // While the flag is set the archer keeps processing move input during the skill.
        if(_ArcherRoot.isAttackInputUpdate)
            _ArcherRoot.MoveInputProcess();
    }

    public override void Leave()
    {
        base.Leave();

        // The flag is cleared here too, for the case where the skill ends before "arrow_shell"
        // fires.
        if(_ArcherRoot != null)
            _ArcherRoot.isAttackInputUpdate = false;

        if (_skillEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_skillEffect.GetHashCode(), 0.0f);
            _skillEffect = null;
        }

        // Arrows that already hit were deleted in the Attack handler; only those still flying are
        // deleted here.
        if (_arrowEffects != null)
        {
            for (int i = _arrowEffects.Count - 1; i >= 0; --i)
            {
                if (_arrowEffects[i] != null)
                {
                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_arrowEffects[i].GetHashCode(), 0.0f);
                }
            }

            _arrowEffects.Clear();
        }

        if (_attackedObjects != null)
        {
            _attackedObjects.Clear();
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool enableEvent = false;
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent tAniEvent = (AnimationEvent)evt;

                        switch (tAniEvent._AniEventType)
                        {
                            // Restarts the skill effect that was paused when spawned and sets it
                            // to attack speed; nothing happens if it was never created.
                            case AnimationEventType.StartAni:
                                {
                                    if (_skillEffect != null)
                                    {
                                        _skillEffect._ParticleController.Play();
                                        _skillEffect._ParticleController.SetPlaySpeed(_ArcherRoot._AtkSpeed);
                                    }
                                }
                                break;
                            case AnimationEventType.SpawnEffect:
                                {
                                    switch (tAniEvent._KeyName.ToLower())
                                    {
                                        case "skill_004_e":
                                            {
                                                // The effect is spawned stopped, so its particles
                                                // begin only at the following StartAni event.
                                                _skillEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("skill_004_e_lv" + _effectLevel), Constants.AssetCacheType.AssetBundleCacheNoDelete.ToString(), _ArcherRoot.transform);
                                                _skillEffect.SetOwner(_ArcherRoot);
                                                _skillEffect._ParticleController.Stop();

                                                enableEvent = true;
                                            }
                                            break;
                                        case "arrow_shell":
                                            {
                                                // Firing the volley ends move-input processing and
                                                // stops the skill effect's particles.
                                                _ArcherRoot.isAttackInputUpdate = false;

                                                _skillEffect._ParticleController.Stop();

                                                int arrowCount = _arrowCount + (_effectLevel - 1);

                                                float currAngle = 0;
                                                if (arrowCount % 2 == 0)
                                                {
                                                    // The first angle centres the fan: 6 arrows at 15
                                                    // degrees start at -(2 × 15) - 7.5 = -37.5 and run
                                                    // to 37.5, while 5 arrows start at -30 and run to
                                                    // 30; arrowCount / 2 is integer division, so Floor
                                                    // has no effect.
                                                    currAngle = (Mathf.Floor(arrowCount / 2) - 1) * _rotation * -1.0f - (_rotation / 2.0f);
                                                }
                                                else
                                                {
                                                    currAngle = Mathf.Floor(arrowCount / 2) * _rotation * -1.0f;
                                                }

                                                for (int i = 0; i < arrowCount; ++i)
                                                {
                                                    SimpleEffect currEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("arrow_shell_lv" + _effectLevel), Constants.AssetCacheType.AssetBundleCacheNoDelete.ToString(), _ArcherRoot.transform);
                                                    // Each arrow is yawed by currAngle relative to its
                                                    // spawn rotation on the archer, then moved under the
                                                    // effect manager's object so it no longer follows
                                                    // the archer.
                                                    currEffect._RootObject.transform.localRotation *= Quaternion.Euler(0.0f, currAngle, 0.0f);
                                                    currEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                                    currEffect.SetOwner(_ArcherRoot);

                                                    // Arrow animation speed matches attack speed.
                                                    currEffect.SetAnimationSpeed(_ArcherRoot._AtkSpeed);

                                                    _arrowEffects.Add(currEffect);

                                                    currAngle += _rotation;
                                                }

                                                enableEvent = true;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case AnimationEventType.Attack:
                                {
                                    // Attack events are acted on only when the sender is a
                                    // SimpleEffect with a "D_arrow001" child, yet every Attack
                                    // event is marked consumed below.
                                    if (senderObj != null)
                                    {
                                        SimpleEffect tSimpleEffect = senderObj as SimpleEffect;

                                        if (tSimpleEffect != null)
                                        {
                                            Transform attackPoint = GameUtil.FindTransformByName(tSimpleEffect.transform, "D_arrow001");

                                            if (attackPoint != null)
                                            {
                                                // The skill code's own buffs are used only to find
                                                // targets near the arrow tip; the merged list holds
                                                // each target once.
                                                List<BuffEvent> tempBuffs = GameUtil.GetBuffs(_MyCode, _ArcherRoot);
                                                List<ObjectBase> attackedObject = new List<ObjectBase>();

                                                for (int j = 0; j < tempBuffs.Count; ++j)
                                                {
                                                    List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(tempBuffs[j], attackPoint.transform.position);

                                                    for (int k = 0; k < targets.Count; ++k)
                                                    {
                                                        if (attackedObject.Contains(targets[k]) == false)
                                                            attackedObject.Add(targets[k]);
                                                    }
                                                }

                                                bool playShooted = false;
                                                if (attackedObject.Count > 0)
                                                    playShooted = true;

                                                // On any hit the bomb particle plays at the tip and
                                                // the arrow is deleted and dropped from
                                                // _arrowEffects, so an arrow lasts until its first
                                                // hit.
                                                if (playShooted)
                                                {
                                                    SimpleParticle bombEffect = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_ArcherRoot.GetEffectPathKey("bomb_effect_lv" + _effectLevel),
                                                                                                                                        Constants.AssetCacheType.AssetBundleCacheNoDelete.ToString(), attackPoint.transform.position);

                                                    bombEffect.SetPlaySpeed(_ArcherRoot._AtkSpeed);

                                                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(tSimpleEffect.GetHashCode(), 0.0f);
                                                    _arrowEffects.Remove(tSimpleEffect);

                                                    if (playShooted)
                                                    {
                                                        PlayHittingSense(true, false);

                                                        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(453821);
                                                    }
                                                }

                                                // Runs once per found target; for example, a target
                                                // hit again 0.1 s after an earlier hit takes half
                                                // damage, while one unhit for 0.2 s has been aged
                                                // out and takes full damage.
                                                for (int i = 0; i < attackedObject.Count; ++i)
                                                {
                                                    List<BuffEvent> buffEvents = GameUtil.GetBuffs(_MyCode + 100, _ArcherRoot);
                                                    if (ResetOrAdd(attackedObject[i]) == false)
                                                    {
                                                        SetDamageValue(buffEvents, 1.0f);
                                                    }
                                                    else
                                                    {
                                                        SetDamageValue(buffEvents, 0.5f);
                                                    }

                                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, attackPoint.transform.position);
                                                }
                                            }
                                        }
                                    }

                                    enableEvent = true;
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        // Unconsumed events, including other event types, go to the base class.
        if (enableEvent == false)
        {
            return base.OnMessage(senderObj, evt);
        }

        return enableEvent;
    }
}
