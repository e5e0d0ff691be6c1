/*
 * Global wizard state that plays sounds for PlaySound animation events through the owner's audio
 * controller and passes every other event, including other animation events, to
 * MonsterGlobalState.
 */
using UnityEngine;
using OBTARIX;

public class HobGoblinWizardGlobalState : MonsterGlobalState
{
    public HobGoblinWizardGlobalState(MonsterRootBase owner) : base(owner)
    {
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool handled = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvent = evt as AnimationEvent;
                AnimationEventType type = aniEvent._AniEventType;

                switch (type)
                {

                    case AnimationEventType.PlaySound:
                        _owner._ObjectAudioController.PlaySound(aniEvent);
                        handled = true;
                        break;
                }
                break;
        }

        // A handled sound event returns true without reaching the base handler.
        if (handled == true)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}
