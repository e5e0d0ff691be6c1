using UnityEngine;

/// <summary>
/// Puppet mirror of ChargeShot that swallows attack animation cues and passes every other event to
/// the base skill.
/// </summary>
public class P2PPuppetChargeShot : ChargeShot
{
    public P2PPuppetChargeShot() { }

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
