/*
 * Runs a monster's roar skill. Entering it halts movement and plays the roar_001 animation once at
 * the owner's attack speed. The matching SpawnEffect animation event then attaches the roar effect
 * to the owner. Every other event goes to the base skill state.
 */
using UnityEngine;
using Proj;
using EvrovioHelperForEnumType;

public class BaphometSkillAction0State : MonsterSkillAction5Base
{
    public BaphometSkillAction0State(MonsterRootBase owner) : base(owner)
    {
        // Sets the base class's custom flag; what that flag does is decided in
        // MonsterSkillAction5Base.
        _isCustom = true;
    }

    public override void Enter()
    {
        _owner._MoveController.Stop();
        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.roar_001), _owner._AtkSpeed, WrapMode.Once, false);
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isMessageProcessed = false;

        switch(evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch(aniEvent._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            switch(aniEvent._KeyName)
                            {
                                case "roar_001":
                                    {
                                        // Effect
                                        SimpleEffect runEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName), "AssetBundleCacheAutoDelete", _owner.transform);
                                        // The effect is parented to the owner's transform and sped
                                        // up by attack speed, so it keeps pace with the roar
                                        // animation started in Enter.
                                        runEffect.SetAnimationSpeed(_owner._AtkSpeed);
                                        isMessageProcessed = true;
                                    }
                                    break;
                            }
                            break;
                    }
                }
                break;
        }

        // Only the roar_001 SpawnEffect event is consumed here; any other event, including other
        // SpawnEffect keys, falls through to base.OnMessage.
        if(isMessageProcessed == true)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}
