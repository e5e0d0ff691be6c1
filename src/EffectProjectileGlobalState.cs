/*
 * Base global state for effect projectiles, handling the messages the other states pass through.
 * An Attack animation event distributes a clone of the owner's buffs with a null second argument.
 * An incoming BuffEvent is taken only when the owner detects its buff code.
 */
using ProtocolHelper;
using Constants;
using Global;
using Proj;

//! @class EffectProjectileGlobalState
//! @brief EffectProjectile의 기본 전역 상태.
public class EffectProjectileGlobalState : BaseProjectileState
{
    public EffectProjectileGlobalState() : base()
    {
    }

    public EffectProjectileGlobalState(Projectile owner) : base(owner)
    {
    }

    public override bool OnMessage(System.Object sender, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animEvt = evt as AnimationEvent;
                    switch (animEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                        {
                                System.Collections.Generic.List<BuffEvent> eventList = GameUtil.CloneBuffList(_owner._Buffs);

                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(eventList, null);
                            }
                            break;

                        default:
                            break;
                    }

                    break;
                }

            case CommonEventType.BuffEvent:
                {
                    BuffEvent buffEvent = evt as BuffEvent;
                    // Buffs whose code the owner does not detect are ignored.
                    if (_owner.IsDetectBuff(buffEvent._BuffCode))
                    {
                        _owner.TakeBuff(buffEvent);
                    }
                }
                break;

            default:
                {
                }
                break;
        }

        // Returns false for every event, including the ones it acted on.
        return false;
    }
}
