/*
 * Skill 1 of the colossus. On entry it plays the skill animation, resets local rotation and spawns
 * an attack effect that is lowered a little and played at the owner's attack speed. The Attack
 * animation event searches targets with a cloned buff list and hands that list to each target
 * found. Leave removes the effect. Events that hit nobody, and all other events, fall through to
 * the base handler.
 */
using OBTARIX;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColossusSkill1State : ColossusBaseSkillState
{
    //======================================================================
    // Variable
    //======================================================================
    protected SimpleEffect _atkEffect; // 공격 이펙트

    //======================================================================
    // Constructor
    //======================================================================
    public ColossusSkill1State(MonsterRootBase owner)
        : base(owner)
    {
        _SkillType = 1;
    }

    //======================================================================
    // MonsterBaseSkillState
    //======================================================================
    public override void Enter()
    {
        PlayEnterAnimation();

        _owner.transform.localRotation = Quaternion.identity;

        _atkEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill01"), "AssetBundleCacheAutoDelete", _owner.transform);
        // Lowers the effect by 0.055 world units; for example, an effect spawned at y 0.1 ends at
        // y 0.045.
        Vector3 temPos = _atkEffect.transform.position;
        temPos.y -= 0.055f;
        _atkEffect.transform.position = temPos;
        _atkEffect.SetAnimationSpeed(_owner._AtkSpeed);
    }

    public override void Leave()
    {
        base.Leave();

        if (_atkEffect != null)
        {
            // Deletion is keyed by the effect's GetHashCode value, the same way every effect in
            // these skill states is removed.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atkEffect.GetHashCode());
            _atkEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isAniEvent = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    if (aniEvent != null)
                    {
                        switch (aniEvent._AniEventType)
                        {
                            case AnimationEventType.Attack:
                                {
                                    List<ObjectBase> targetObjects = new List<ObjectBase>();
                                    // Works on a clone from GameUtil.CloneBuffList rather than on
                                    // _BuffEvents itself, and the same cloned list is passed to
                                    // every target.
                                    List<BuffEvent> buffs = GameUtil.CloneBuffList(_BuffEvents);
                                    List<ObjectBase> tempobjs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffs);
                                    for (int i = 0; i < tempobjs.Count; i++)
                                    {
                                        // Drops duplicate entries from the search result so each
                                        // target receives the buffs once.
                                        if (!targetObjects.Contains(tempobjs[i]))
                                            targetObjects.Add(tempobjs[i]);
                                    }

                                    if (targetObjects != null && targetObjects.Count > 0)
                                    {
                                        for (int j = 0; j < targetObjects.Count; j++)
                                        {
                                            int tempInstanceID = targetObjects[j].GetHashCode();
                                            SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(targetObjects[j], buffs);
                                        }

                                        // The event counts as handled only when at least one
                                        // target was found; otherwise it also reaches the base
                                        // handler.
                                        isAniEvent = true;
                                    }
                                }
                                break;
                        }
                    }
                }
                break;
        }

        if (isAniEvent)
        {
            return true;
        }

        //기본 이벤트 처리
        return base.OnMessage(senderObj, evt);
    }
}
