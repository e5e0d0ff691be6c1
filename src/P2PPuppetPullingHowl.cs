//-----------------------------------------------------------------------------------------------
public class P2PPuppetPullingHowl : PullingHowl
{    
    //-----------------------------------------------------------------------------------------------
    public P2PPuppetPullingHowl() : base()
    {        
    }

    //-------------------------------------------------------------------------------------------
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // The attack event is swallowed here and returns true, so the base skill does not run its
        // attack for this copy. A null event or any other event is passed on to the base.
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animationEvent = evt as AnimationEvent;

                    switch (animationEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            return true;
                    }
                }
                break;
            }
        }

        return base.OnMessage(senderObj, evt);
    }
}
