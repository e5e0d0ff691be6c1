using UnityEngine;

/// <summary>
/// Puppet mirror of ArrowRush that ignores attack animation cues.
/// </summary>
public class P2PPuppetArrowRush : ArrowRush
{
    public P2PPuppetArrowRush() { }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isDelegatedHandle = false;

        if (evt != null)
        {
            CommonEventType eventType = evt._commonEventType;
            switch (eventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            isDelegatedHandle = true;
                            break;
                    }
                    break;
            }
        }

        // Only an attack cue stops here; a null event or any other event goes to the base handler.
        if (false == isDelegatedHandle)
            return base.OnMessage(senderObj, evt);

        return isDelegatedHandle;
    }
}
