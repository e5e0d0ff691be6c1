/*
 * Skill-1 state for the drake. It finds the head bone on Enter and, when the attack animation
 * sends a SpawnParticle event named tooth, creates that effect at the head with the auto-deleting
 * cache type; every other event goes to MonsterSkillStateBase.
 */
using UnityEngine;
using System;

public class MoonDrakeSkillActionState : MonsterSkillStateBase
{
    protected Transform _headTrans;

    public MoonDrakeSkillActionState(MonsterRootBase owner)
        : base(owner)
    {

    }

    #region animation
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(1);
    }
    #endregion

    public override void Enter()
    {
        base.Enter();

        // The search runs only while the field is null, so the head bone is looked up once per
        // state instance; the tooth effect depends on it.
        if (_headTrans == null)
        {
            _headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
        }
    }

    #region OnMessage
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isConsumed = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animEvent = evt as AnimationEvent;
                    switch (animEvent._AniEventType)
                    {
                        case AnimationEventType.SpawnParticle:
                            {
                                switch (animEvent._KeyName)
                                {
                                    case "tooth":
                                        // The id comes from the owner's GetEffectPathKey, so elite
                                        // drakes get the boss table's tooth id.
                                        SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()),
                                                                                                        Constants.AssetCacheType.AssetBundleCacheAutoDelete, _headTrans);
                                        isConsumed = true;
                                        break;
                                }
                            }
                            break;
                    }
                }
                break;
        }
        if (isConsumed == true)
            return true;

        return base.OnMessage(senderObj, evt);
    }
    #endregion
}
