/*
 * Handles events for the drake in every state. PlaySound animation events are played through the
 * owner's audio controller and reported as handled; every other event, including other animation
 * event types, goes to MonsterGlobalState.OnMessage.
 */
using UnityEngine;

public class MoonDrakeGlobalState : MonsterGlobalState
{
    public MoonDrakeGlobalState(MonsterRootBase owner)
        : base(owner)
    {

    }
    #region onMessage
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
                        case AnimationEventType.PlaySound:
                            {
                                _owner._ObjectAudioController.PlaySound(animEvent);
                                isConsumed = true;
                            }
                            break;
                    }
                }
                break;
        }
        // Returning true here keeps a played sound event from also reaching the base handler.
        if (isConsumed == true)
            return true;

        return base.OnMessage(senderObj, evt);
    }
    #endregion
}
