//-----------------------------------------------------------------------------------------------
public class P2PPuppetShieldAttackSkill : ShieldAttackSkill
{
    //-------------------------------------------------------------------------------------------
    public P2PPuppetShieldAttackSkill()
        : base()
    {
    }

    //-------------------------------------------------------------------------------------------
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // The attack event is reported as handled without going to the base skill, so this copy never
        // applies the attack itself. Every other event, including a null one, goes to the base.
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
