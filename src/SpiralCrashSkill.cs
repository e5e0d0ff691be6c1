/*
 * Plays a visual effect when the skill is entered and applies damage buffs on each Attack
 * animation event. Key index 0 uses the skill's code and key index 1 uses _MyCode plus 100, and
 * any other index is rejected. ObjectManager searches for targets and distributes the buffs, and a
 * hit effect plays when distribution returns any target outside the dead-target list. The effect
 * from Enter is moved off the assassin and removes itself after two seconds, since CleanEffect
 * does nothing here.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

/// <summary>
/// 암살자 > 나선절멸
/// </summary>
public class SpiralCrashSkill : AssassinSkillBase
{
    #region Common
    /// <summary>
    /// Set in Enter; once moved under the EffectManager object, it removes itself after 2 seconds.
    /// </summary>
    protected SimpleEffect _effect;		//연출 획득을 위한 변수.
    #endregion

    #region For Base
    public SpiralCrashSkill()
        : base()
    {
        _AnimationFileName = "skill07_001";
        _SkillCodeCount = 2; //추가 스킬 코드 대비 수.
    }

    public override void PrepareAssets()
    {
        // Registers one shared combat asset code for each effect level from 1 to 4; any other
        // level registers nothing.
        switch (_effectLevel)
        {
            case 1:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570112);
                }
                break;
            case 2:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570135);
                }
                break;
            case 3:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570145);
                }
                break;
            case 4:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570159);
                }
                break;
            default:
                {
                }
                break;
        }
    }

    public override void PreLoadEffects()
    {
        // The effect is created without a parent and deleted at once with zero delay; a null
        // result is skipped.
        SimpleEffect simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill07")), "AssetBundleCacheNoDelete", null, null, null, null);
        if (simpleEffect != null)
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(simpleEffect.GetHashCode(), 0f);
    }

    public override void Enter()
    {
        base.Enter();

        // Created on the assassin's transform and then moved under the EffectManager object, so
        // later movement of the assassin does not carry it along.
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill07")), "AssetBundleCacheNoDelete", _AssassinRoot.transform, null);
        if (_effect != null)
        {
            _effect.gameObject.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;
            _effect.SelfDestroy(2f);
        }
    }

    /// <summary>
    /// Left empty so the effect from Enter is not removed here; its 2-second SelfDestroy ends it
    /// instead.
    /// </summary>
    protected override void CleanEffect()
    {
        //따로 삭제하지 않는다.		
    }
    
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        var ret = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        var aniEvent = evt as AnimationEvent;

                        switch (aniEvent._AniEventType)
                        {
                            case AnimationEventType.Attack:
                                {
                                    int skillCode = 0;
                                    // Key index 0 uses _MyCode and key index 1 uses _MyCode plus
                                    // 100; any other index returns false straight away, so
                                    // base.OnMessage is not called for it either.
                                    switch (aniEvent._KeyIndex)
                                    {
                                        case 0: skillCode = _MyCode; break;	//우측 대상
                                        case 1: skillCode = _MyCode + 100; break;	//좌측 대상
                                        default: return false;
                                    }

                                    List<BuffEvent> buffs = GameUtil.GetBuffs(skillCode, _AssassinRoot);
                                    SetDamageValue(buffs, 1f);

                                    //대상 타겟팅.
                                    IList<ObjectBase> returnObjList = new List<ObjectBase>();				//자동 배분 타겟.
                                    List<ObjectBase> emptyTargetList = new List<ObjectBase>();				//타겟팅이 안 잡힌 타겟 리스트.
                                    emptyTargetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffs);		//타겟팅 먼저 잡고.
                                    // Keeps only non-null targets that are already marked dead;
                                    // the distribution results are then checked against this list.
                                    for (int i = emptyTargetList.Count - 1; i >= 0; --i)
                                    {
                                        if (emptyTargetList[i] == null || !emptyTargetList[i]._IsDie)
                                            emptyTargetList.RemoveAt(i);
                                    }
                                    returnObjList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);		//자동 분배 함수 호출.
                                    // Null results and those dead targets are dropped, and any
                                    // remainder triggers the hit effect.
                                    for (int i = returnObjList.Count - 1; i >= 0; --i)
                                    {
                                        if (returnObjList[i] == null || emptyTargetList.Contains(returnObjList[i]))
                                            returnObjList.RemoveAt(i);
                                    }

                                    if (returnObjList.Count > 0)
                                    {
                                        // 히트
                                        PlayHittingSense(true, false);
                                    }

                                    // Setting ret keeps this Attack event from reaching
                                    // base.OnMessage.
                                    _AssassinRoot.isAttackInputUpdate = false;
                                    ret = true;
                                }
                                break;
                            default:
                                {

                                }
                                break;
                        }
                    }
                    break;
                default:
                    {
                    }
                    break;
            }
        }

        if (!ret)
            return base.OnMessage(senderObj, evt);

        return ret;
    }
    #endregion
}
