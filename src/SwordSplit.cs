/*
 * Runs a knight sword skill that keeps the player steering while it plays and hits through buffs
 * distributed on attack events. Enter grants scaled invincibility, sets a higher avoidance
 * priority, enables attack-time input and spawns a non-looping, self-destroying slash effect on
 * the owner. Update either routes move input for a hero or turns other owners toward their target.
 * A "detach" event leaves the slash in place, and a "beam" event at level 3 adds a beam effect.
 * Leave undoes the input, super armour, avoidance and beam changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwordSplit : KnightSkillBase
{
    // 이펙트
    //------------------------------------------------------------------------------

    protected SimpleEffect _effect;

    protected SimpleEffect _beamEffect;

    public SwordSplit()
    {
        _AnimationFileName = "skill07_001";
        // Passed to CheckUserSKillCritical in Enter.
        _SkillCodeCount = 2;
    }

    public override void PrepareAssets()
    {
         switch (_effectLevel)
         {
             case 1:
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565513); // skill7_1
                 break;
             case 2:
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565609); // skill7_2
                 break;
             case 3:
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565710); // skill7_3
                 break;
             case 4:
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565721); // skill7_4
                 break;
         }

         // Levels 3 and above register the beam asset; levels outside 1 to 4 register no slash
         // asset, though the sword mesh is always added.
         if (_effectLevel >= 3)
             SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565709); // beam
         
         SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453923); // Mesh_Sword_L_01
    }

    public override void PreLoadEffects()
    {
        SimpleEffect simpleEffect = null;

    // [ 이펙트 미리 로드 ] --------------------------------------------------------------

        simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7_" + _effectLevel));
        if (simpleEffect != null) SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(simpleEffect.GetHashCode(), 0.0f);

        // Only level 3 preloads the beam effect, matching the level-3 check in the beam spawn
        // handler.
        if (_effectLevel == 3)
        {
            simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("beam"));
            if (simpleEffect != null) SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(simpleEffect.GetHashCode(), 0.0f);
        }
    }

    public override void Enter()
    {
    // [ 필살기 ] -------------------------------------------------------------------------

        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);

    // [ 스킬 사용중 무적 ] ---------------------------------------------------------------

        float invincibleTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        // A zero or negative table value grants nothing; at attack speed 2.0 a 1.0 s window
        // becomes 0.5 s, and speeds up to 1.0 keep the full value.
        if (invincibleTime > 0.0f)
        {
            float attackSpeed = _ownerRoot._AtkSpeed;
            if (attackSpeed > 1.0f) invincibleTime /= attackSpeed;
            
            _ownerRoot.SetInvincible(invincibleTime);
        }

    // ------------------------------------------------------------------------------------

        this._DefaultAvoidancePriority = 35;
        // The avoidance priority of 35 is assigned before base.Enter runs; Leave later restores
        // _orgAvoidancePriority on the nav agent.
        base.Enter();
        // Setting the flag after base.Enter lets Update start routing the hero's move input while
        // the skill plays.
        _ownerRoot.isAttackInputUpdate = true;

        // The slash is parented to the owner so it follows them until a "detach" event reparents
        // it.
        this._effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7_" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
        this._effect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
        // The effect removes itself after its clip length, so Leave does not delete it.
        this._effect.SelfDestroy(this._effect.GetClipLength());

        // Loops are switched off on every child system, inactive ones included, so no particles
        // keep emitting once the clip ends.
        ParticleSystem[] particleSystems = this._effect.GetComponentsInChildren<ParticleSystem>(true);
        for(int i=0; i<particleSystems.Length; ++i)
        {
            // 루프 끄자
            particleSystems[i].loop = false;
        }
    }

    public override void Leave()
    {
        // Each step here reverses a change from Enter or Update: super armour, avoidance priority,
        // the move-input callback and the input flag.
        _ownerRoot.SetSuperArmor(false);
        _ownerRoot._NavAgentController._Agent.avoidancePriority = this._orgAvoidancePriority;
        // Passing null clears the direction callback that Update installed for heroes.
        _ownerRoot.MoveInputProcess(null);
        _ownerRoot.isAttackInputUpdate = false;

        if (_beamEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_beamEffect.GetHashCode(), 0.0f);
            _beamEffect = null;
        }
    }

    public override void Update()
    {
        base.Update();

        // A hero owner is steered by the player; any other owner with a target just turns to face
        // it every frame.
        if (_ownerRoot.IsHero()) // 유저만
        {
            if (_ownerRoot.isAttackInputUpdate) // 입력만 받자.
            {
                // While input is enabled, each move input also sends the owner's new facing
                // direction through the object proxy.
                _ownerRoot.MoveInputProcess(() => { NetProxy.ObjectProxy.Direction(_ownerRoot); }); // 플레이어 방향벡터 갱신
            }
        }
        else if (_ownerRoot._TargetObject != null) // 녀석들은 타겟만 갱신
        {
            _ownerRoot.transform.LookAt(_ownerRoot._TargetObject.transform.position);
        }
    }

    // 메시지 처리용
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool processed = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
    // [ Animation Event ] -------------------------------------------------------------

                case CommonEventType.AnimationEvent:

                    AnimationEvent animEvent = evt as AnimationEvent;
                    switch (animEvent._AniEventType)
                    {
    // [ Other ] ---------------------------------------------------------

                        case AnimationEventType.Other:
                            // Any key containing "detach" hands the slash to the EffectManager's
                            // transform, so it stops moving with the owner.
                            if (animEvent._KeyName.Contains("detach"))
                            {
                                if (this._effect != null)
                                    this._effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
                            }
                            // Every Other event counts as handled here, whether or not its key
                            // contained "detach".
                            processed = true;
                            break;

    // [ Attack ] --------------------------------------------------------

                        case AnimationEventType.Attack:
                            // Normal attack keys use a clone of the skill's buff list; key 99
                            // instead uses the extra row at _MyCode + 100.
                            List<BuffEvent> buffs = GameUtil.CloneBuffList(_BuffEvents);
                            if (animEvent._KeyIndex == 99)
                            {
                                buffs = GameUtil.GetBuffs(_MyCode + 100, _ownerRoot);
                            }

                            for (int i = 0; i < buffs.Count; ++i)
                            {
                                // When _oustInfo holds a positive duration, this buff takes its
                                // value and time from it: {3, 1.5} gives value 3 for 1.5 s.
                                if (buffs[i]._BuffCode == 330130014 &&
                                    _oustInfo != null && _oustInfo[1] > 0.0f)
                                {
                                    buffs[i]._BuffValue = _oustInfo[0];
                                    buffs[i]._BuffTotalTime = _oustInfo[1];
                                }
                            }

                            // The buffs are given their damage values and then handed to
                            // AutoDistributionBuffs, which returns the actors it reached; the hit
                            // feedback plays only when that list is not empty.
                            SetDamageValue(buffs, 1);

                            List<ObjectBase> targetList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);

                            if (targetList.Count > 0)
                                PlayHittingSense();

                            // The target is refreshed after each hit, so a non-hero owner's LookAt
                            // in Update uses the refreshed target.
                            UpdateTargetObject();

                            processed = true;
                            break;

    // [ Spawn Effect ] --------------------------------------------------

                         case AnimationEventType.SpawnEffect:
                            switch (animEvent._KeyName.ToLower())
                            {
                                case "beam":
                                    // The beam exists only at effect level 3; other levels still
                                    // mark the event as handled without spawning anything.
                                    if (_effectLevel == 3)
                                    {
                                        this._beamEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey(animEvent._KeyName.ToLower()), "AssetBundleCacheNoDelete", _ownerRoot.transform);
                                        if (this._beamEffect != null)
                                        {
                                            this._beamEffect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
                                        }
                                    }
                                    processed = true;
                                    break;
                            }
                            break;
                    }

                    break;

    // -------------------------------------------------------------------------------
            }
        }

        // A null event or any unhandled type or key goes to the base class for its result.
        if (!processed) return base.OnMessage(senderObj, evt);
        return processed;
    }
}
