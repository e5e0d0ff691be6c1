/*
 * A global state that consumes only PlaySound animation events, playing them through the owner's
 * audio controller. Every other event, including other animation events, is passed on to
 * MonsterGlobalState.OnMessage.
 */
using UnityEngine;

public class BloodGagoyleGlobalState : MonsterGlobalState
{
    public BloodGagoyleGlobalState(MonsterRootBase owner) : base(owner)
    {
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;

        var eventType = evt._commonEventType;

        switch (eventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    // This relies on every event tagged AnimationEvent being an AnimationEvent
                    // instance, since the cast result is used without a null check.
                    AnimationEvent aniEvt = evt as AnimationEvent;

                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.PlaySound:
                            {
                                _owner._ObjectAudioController.PlaySound(aniEvt);
                                result = true;
                                break;
                            }
                    }
                    break;
                }
        }

        // A sound event stops here, so the base global state never sees it.
        if (result)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}
