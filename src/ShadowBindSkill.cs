/*
 * Handles this assassin skill's Attack animation event: it builds the skill's buffs, lets
 * ObjectManager find targets and distribute the buffs, and plays a hit effect when distribution
 * returns any target outside the dead-target list. The Attack event is consumed here, and every
 * other event falls through to the base skill.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 암살자 > 그림자속박
/// </summary>
public class ShadowBindSkill : AssassinSkillBase
{
    #region For Base
    public ShadowBindSkill()
        : base()
    {
        _AnimationFileName = "skill08_001";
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
                                    //버프 정보 받아온다.
                                    List<BuffEvent> buffs = GameUtil.GetBuffs(_MyCode, _AssassinRoot);		
									// The buff list comes from this skill's own code with
									// SetDamageValue factor 1, and the same list is used for both
									// the target search and the distribution.
									SetDamageValue(buffs, 1f);
                                    //대상 타겟팅.
                                    List<ObjectBase> returnObjList = new List<ObjectBase>();				//자동 배분 타겟.
                                    List<ObjectBase> emptyTargetList = new List<ObjectBase>();				//타겟팅이 안 잡힌 타겟 리스트.
                                    emptyTargetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffs);		//타겟팅 먼저 잡고.
                                    // Whatever the list's name says, this keeps only non-null
                                    // targets that are already dead: a search giving A alive, B
                                    // dead and a null leaves just B.
                                    for (int i = emptyTargetList.Count - 1; i >= 0; --i)
                                    {
                                        if (emptyTargetList[i] == null || !emptyTargetList[i]._IsDie)
                                            emptyTargetList.RemoveAt(i);
                                    }
                                    returnObjList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);		//자동 분배 함수 호출.
                                    // Drops null results and any result that was among those dead
                                    // targets, so only the rest count toward the hit effect.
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

                                    // Attack input updating is switched off and ret is set, so
                                    // base.OnMessage is not called for this Attack event.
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
