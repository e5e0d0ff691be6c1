/*
 * Global state for GoblinSoldier that consumes PlaySound animation events by passing them to the
 * actor's audio controller; every other message goes to MonsterGlobalState.
 */
using UnityEngine;

public class GoblinSoldierGlobalState : MonsterGlobalState
{
    //--------------------------------------------------------------------------------------------------------
    public GoblinSoldierGlobalState(MonsterRootBase owner)
        : base(owner)
    {
    }

    //--------------------------------------------------------------------------------------------------------
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool ret = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animEvent = evt as AnimationEvent;
                    // Only the PlaySound animation type is handled here; every other animation
                    // event type leaves ret false.
                    switch (animEvent._AniEventType)
                    {
                        case AnimationEventType.PlaySound:
                            {
                                _owner._ObjectAudioController.PlaySound(animEvent);
                                // Returning true below stops the base global state from also
                                // handling this event.
                                ret = true;
                            }
                            break;
                    }
                }
                break;
        }
        if (ret == true)
            return true;

        return base.OnMessage(senderObj, evt);
    }
}
