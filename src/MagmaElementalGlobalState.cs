/*
 * Global state for the magma elemental that handles PlaySound animation events itself by passing
 * them to the owner's audio controller. Every other event, and every other animation event type,
 * goes to the shared monster global state.
 */
using UnityEngine;
using UnityEngine.Assertions;

using Constants;

public class MagmaElementalGlobalState : MonsterGlobalState
{
    public MagmaElementalGlobalState(MonsterRootBase owner)
        : base(owner)
    {
    }

    #region overries

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isExecute = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animationEvent = evt as AnimationEvent;
                    switch (animationEvent._AniEventType)
                    {
                        case AnimationEventType.PlaySound:
                            _owner._ObjectAudioController.PlaySound(animationEvent);
                            isExecute = true;
                            break;
                    }
                }
                break;
        }

        // Returning true here keeps a handled sound event from being processed again by the base
        // handler.
        if (isExecute)
        {            
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
    #endregion
}
