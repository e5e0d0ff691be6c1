/*
 * Runs a knight skill that marks nearby enemies, ties a size-matched yoke particle to each one,
 * and then hits the marked group. Animation events drive the sequence. A "marking" event fills
 * _targetList and _yokeList. Attack key 0 sends a short, scaled self buff with the extra skill
 * row's buffs, and later attack keys hit every marked actor still alive. A "pullinghaul" spawn
 * event creates the howl effect and makes it trail the owner. Leave deletes the effect and yokes
 * and empties both lists, so the lists only hold actors and particles from the current use.
 */
using System.Collections.Generic;
using UnityEngine;

public class PullingHowl : KnightSkillBase
{
    /// <summary>
    /// The buff slot (buff[n]_code) of this skill's row that GameUtil.GetBuff reads: the hit on the
    /// marked targets, and the short self buff of attack key 0. No table row is at hand to confirm
    /// the order: the hit on the targets is taken as the first slot and the self buff as the second.
    /// </summary>
    protected enum TargetType
    {
        TARGET = 1,
        OWNER = 2,
    }

    // 이펙트
    //------------------------------------------------------------------------------

    protected SimpleEffect _pullingHowlEffect;

    /// <summary>
    /// Filled only by the "marking" event and read by the non-zero attack keys; it keeps no
    /// duplicates check, and Leave is the only place that empties it.
    /// </summary>
    protected List<Actor> _targetList = new List<Actor>();
    /// <summary>
    /// Yoke particles created for the marked actors; Leave deletes each one through the
    /// ParticleManager before clearing the list.
    /// </summary>
    protected List<SimpleParticle> _yokeList = new List<SimpleParticle>();

    public PullingHowl()
    {
        _AnimationFileName = "skill05_001";
        // Passed to CheckUserSKillCritical in Enter.
        _SkillCodeCount = 2;
    }

    public override void PrepareAssets()
    {
         // Only levels 1 to 4 register a level-specific howl asset; any other level registers
         // none, while the three yokes and the mesh below are registered for every level.
         switch (_effectLevel)
         {
             case 1:
             	SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565507); break;
             case 2:
             	SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565605); break;
             case 3:
             	SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565705); break;
             case 4:
             	SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565718); break;
         }

         SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550400); // yoke_small
         SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550401); // yoke_middle
         SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550402); // yoke_big

         SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453921); // Mesh_Taunt_00
    }

    public override void PreLoadEffects()
    {
        // Each asset is created and then deleted at once with zero delay, so it is loaded ahead of
        // the skill while nothing stays on screen.
        SimpleEffect simpleEffect = null;
        SimpleParticle simpleParticle = null;

    // [ 이펙트 미리 로드 ] --------------------------------------------------------------

        // 특수 이펙트
        simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("pullinghaul" + _effectLevel));
        if (simpleEffect != null) SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(simpleEffect.GetHashCode(), 0.0f);

        // 파티클
        simpleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_ownerRoot.GetEffectPathKey("yoke_small"));
        if (simpleParticle != null) SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(simpleParticle.GetHashCode(), 0.0f);

        simpleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_ownerRoot.GetEffectPathKey("yoke_middle"));
        if (simpleParticle != null) SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(simpleParticle.GetHashCode(), 0.0f);

        simpleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_ownerRoot.GetEffectPathKey("yoke_big"));
        if (simpleParticle != null) SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(simpleParticle.GetHashCode(), 0.0f);
    }

    public override void Enter()
    {
    // [ 필살기 ] -------------------------------------------------------------------------

        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);

    // [ 스킬 사용중 무적 ] ---------------------------------------------------------------

        float invincibleTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        // A zero or negative table value grants no invincibility. Faster attacks shorten the
        // window: 1.2 s at attack speed 1.5 gives 0.8 s, while speeds at or below 1.0 leave it
        // unchanged.
        if (invincibleTime > 0.0f)
        {
            float attackSpeed = _ownerRoot._AtkSpeed;
            if (attackSpeed > 1.0f) invincibleTime /= attackSpeed;
            
            _ownerRoot.SetInvincible(invincibleTime);
        }

    // ------------------------------------------------------------------------------------

        base.Enter();
    }

    public override void Leave()
    {
        // The base Leave runs first, then this skill's own effect, target and yoke bookkeeping is
        // torn down.
        base.Leave();

    // ------------------------------------------------------------------------------------

        if (_pullingHowlEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_pullingHowlEffect.GetHashCode(), 0.0f);
            _pullingHowlEffect = null;
        }

        _targetList.Clear();

        // Each live particle is deleted and its slot nulled before the list is cleared, so no yoke
        // outlives the skill.
        for (int i = _yokeList.Count - 1; i >= 0; i--)
        {
            if (_yokeList[i] != null)
            {
                SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_yokeList[i].GetHashCode(), 0.0f);
                _yokeList[i] = null;
            }
        }

        _yokeList.Clear();

    }

    // 메시지 처리용
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // Events this class does not mark as handled are passed to the base OnMessage at the end.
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
                            switch (animEvent._KeyName.ToLower())
                            {
                                // Only this key under the Other type is handled here; any other
                                // Other key leaves processed false and goes to the base class.
                                case "marking":

                                    BuffEvent tempBuffEvent = null;
                                    for (int i = 0, count = _BuffEvents.Count; i < count; ++i)
                                    {
                                        // The first buff event carrying this code supplies the
                                        // search range and angle for the marking sweep.
                                        if (_BuffEvents[i]._BuffCode == 330130009)
                                        {
                                            tempBuffEvent = _BuffEvents[i];
                                            break;
                                        }
                                    }

                                    // Only a player or AI hero owner searches for new targets; for
                                    // other owners _targetList keeps whatever it already held.
                                    if (_ownerRoot.IsPlayer() || _ownerRoot.IsAIHero())
                                    {
                                        // Finds actors of the owner's hostile force group within
                                        // the buff's scope and angle around the owner.
                                        List<Actor> temp = SingletonGameObjectBase<ObjectManager>.Instance.FindActorList(_ownerRoot, tempBuffEvent._BuffScope, _ownerRoot._HostileForceGroup, tempBuffEvent._BuffAngle);
                                        
                                        for (int i = 0; i < temp.Count; ++i)
                                        {
                                            if (temp[i]._CurrentHp > 0)
                                            {
                                                if (temp[i].IsMonster())
                                                {
                                                    // Living monsters are marked unless flagged Boss or
                                                    // Elite; living puppets are marked only when the
                                                    // field play type is PVP; other actor kinds are
                                                    // skipped.
                                                    if (!GameUtil.IsMarked((int)temp[i]._ExistType, (int)Constants.ActorExistType.Boss) && !GameUtil.IsMarked((int)temp[i]._ExistType, (int)Constants.ActorExistType.Elite))
                                                        _targetList.Add(temp[i]);
                                                }
                                                else if (temp[i].IsPuppet() && SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
                                                {
                                                    _targetList.Add(temp[i]);
                                                }
                                            }
                                        }
                                    }

                                    for (int i = 0; i < _targetList.Count; ++i)
                                    {
                                        Actor a = _targetList[i];
                                        if (a._CurrentHp > 0)
                                        {
                                            int particlePath = 0;
                                            // Yoke size follows the actor's size: Medium gets the
                                            // middle yoke, Large and SuperLarge the big one, and
                                            // every other size the small one.
                                            switch (a._SizeType)
                                            {
                                                case Constants.ActorSizeType.Medium:      particlePath = _ownerRoot.GetEffectPathKey("yoke_middle"); break;
                                                case Constants.ActorSizeType.Large: case Constants.ActorSizeType.SuperLarge:
                                                                                          particlePath = _ownerRoot.GetEffectPathKey("yoke_big"); break;
                                                default:                                  particlePath = _ownerRoot.GetEffectPathKey("yoke_small"); break;
                                            }

                                            Transform tr = a.transform;
                                            // The yoke attaches to the named yoke root inside the
                                            // mesh when it exists, else to the mesh root, else to
                                            // the actor's own transform.
                                            if (a._PartsController != null && a._PartsController._MeshObject != null)
                                            {
                                                tr = a._PartsController._MeshObject.transform;
                                                Transform meshTr = GameUtil.FindTransformByName(tr, a.GetYokeEffectRootName());
                                                if (meshTr != null)
                                                   tr = meshTr;
                                            }

                                            SimpleParticle simpleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(particlePath, "AssetBundleCacheNoDelete", tr);
                                            // A failed creation is simply not tracked, so Leave
                                            // has nothing to delete for that target.
                                            if (simpleParticle != null) this._yokeList.Add(simpleParticle);
                                        }
                                    }

                                    processed = true;

                                    break;
                            }
                            break;

    // [ Attack ] --------------------------------------------------------

                        case AnimationEventType.Attack:
                            // Key 0 is the self buff; every other key index is a hit on the marked
                            // targets.
                            if(animEvent._KeyIndex == 0)
                            {
                                // The owner-slot buff is scaled down and cut to 0.2 s before
                                // sending; a table value of 500, for example, becomes 1.0.
                                List<BuffEvent> temp = GameUtil.GetBuff(_MyCode, (int)TargetType.OWNER, _ownerRoot);
                                temp[0]._BuffValue *= 0.002f;
                                temp[0]._BuffTotalTime = 0.2f;

                                // Buffs from the extra skill row at _MyCode + 100 are sent
                                // together with the adjusted self buff in one distribution.
                                List<BuffEvent> temp2 = GameUtil.GetBuffs(_MyCode + 100, _ownerRoot);
                                temp2.Add(temp[0]);

                                SetDamageValue(temp2, 1);

                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(temp2);
                            }
                            else
                            {
                                // Each target-slot buff is sent straight to every marked actor
                                // still alive, with no new area search, so actors that moved away
                                // after marking are still hit.
                                List<BuffEvent> temp = GameUtil.GetBuff(_MyCode, (int)TargetType.TARGET, _ownerRoot);

                                SetDamageValue(temp, 1);

                                List<ObjectBase> targetList = new List<ObjectBase>();

                                for (int i = 0, count = temp.Count; i < count; ++i)
                                {
                                    for (int j = 0; j < _targetList.Count; ++j)
                                    {
                                        if (_targetList[j]._CurrentHp > 0)
                                        {
                                            _targetList[j].OnMessage(temp[i]._Owner, temp[i]);
                                            targetList.Add(_targetList[j]);
                                        }
                                    }
                                }

                                // The hit feedback plays once per event, and only when at least
                                // one live marked actor received a buff.
                                if (targetList.Count > 0)
                                    PlayHittingSense();
                            }

                            processed = true;

                            break;

    // [ Spawn Effect ] --------------------------------------------------

                        case AnimationEventType.SpawnEffect:
                            switch (animEvent._KeyName.ToLower())
                            {
                                case "pullinghaul":

                                    // The effect is chosen by the lowered key name plus the effect
                                    // level and spawned at the owner's current position.
                                    this._pullingHowlEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey(animEvent._KeyName.ToLower() + _effectLevel),
                                                                                                                          "AssetBundleCacheNoDelete", _ownerRoot.transform.position);

                                    // 이펙트가 생성되지 않았다면 여기서 끝냅니다.
                                    if (this._pullingHowlEffect == null)
                                        return false;

                                    // 모션 스피드에 따른 이펙트 속도 조절
                                    this._pullingHowlEffect.SetAnimationSpeed(_ownerRoot._AtkSpeed);

                                    // An existing TraceObject is reused; one is added only when
                                    // the effect root has none.
                                    TraceObject traceObject = this._pullingHowlEffect._RootObject.GetComponent<TraceObject>();
                                    if (traceObject == null)
                                        traceObject = this._pullingHowlEffect._RootObject.AddComponent<TraceObject>();

                                    // The offset is measured from the effect's position to the
                                    // owner, and the effect keeps it while following the owner's
                                    // transform.
                                    if (traceObject != null)
                                        traceObject.SetOffset(_ownerRoot.transform, _ownerRoot.transform.position - this._pullingHowlEffect.transform.position);

                                    processed = true;

                                break;
                            }
                            break;
                    }

                    break;

    // -------------------------------------------------------------------------------
            }
        }

        // A null event or any unhandled type or key is passed to the base class, which decides the
        // return value.
        if (!processed) return base.OnMessage(senderObj, evt);
        return processed;
    }
}
