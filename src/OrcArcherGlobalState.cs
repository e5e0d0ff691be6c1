/// <summary>
/// Global state for orc archers. It plays sound for PlaySound animation events and hands every
/// other event to MonsterGlobalState.
/// </summary>
public class OrcArcherGlobalState : MonsterGlobalState
{
    public OrcArcherGlobalState(MonsterRootBase owner) : base(owner)
    {
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;
        switch( evt._commonEventType )
        {
            case CommonEventType.AnimationEvent:
            {
                AnimationEvent animationEvent = evt as AnimationEvent;
                switch( animationEvent._AniEventType )
                {
                    case AnimationEventType.PlaySound:
                    {
                        _owner._ObjectAudioController.PlaySound(animationEvent);
                        result = true;
                    }
                    break;
                }
            }
            break;
        }
        
        // Only a handled PlaySound stops here. Other animation event types and non-animation
        // events still reach the base handler.
        if( result )
            return true;
        
        return base.OnMessage( senderObj, evt );
    }
}
