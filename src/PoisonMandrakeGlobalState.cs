/*
 * Global state for this monster. It plays sounds named by animation events and passes every other
 * message on to the shared monster global state.
 */
using UnityEngine;
using Constants;

public class PoisonMandrakeGlobalState : MonsterGlobalState
{
    public PoisonMandrakeGlobalState(MonsterRootBase owner) 
        : base(owner) {}

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        var wasMsg = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    var aniEvt = evt as AnimationEvent;
                    switch(aniEvt._AniEventType)
                    {
                        case AnimationEventType.PlaySound:
                        {
                            // The whole event goes to the audio controller. Marking it handled
                            // keeps the base global state from also seeing it.
                            _owner._ObjectAudioController.PlaySound(aniEvt);
                            wasMsg = true;
                            break;
                        }
                    }
                    
                    break;
                }
        }

        if (wasMsg)
            return true;

        return base.OnMessage(senderObj, evt);
    }
}
