/// <summary>
/// Minion global state. It plays PlaySound animation events through the owner's audio controller
/// and reports them as handled. Every other event, including other animation event types, is passed
/// to MonsterGlobalState.OnMessage.
/// </summary>
public class BlackOrcMinionGlobalState : MonsterGlobalState {
    public BlackOrcMinionGlobalState(MonsterRootBase owner) : base(owner) {

    }

    public override bool OnMessage(object senderObj, BaseEvent evt) {
        bool ret = false;
        
        switch (evt._commonEventType) {
            case CommonEventType.AnimationEvent:
            AnimationEvent aniEvent = evt as AnimationEvent;
            switch (aniEvent._AniEventType) {
                case AnimationEventType.PlaySound:
                _owner._ObjectAudioController.PlaySound(aniEvent);
                ret = true;
                break;
            }
            break;
        }

        if (ret) {
            return ret;
        }
        return base.OnMessage(senderObj, evt);
    }
}
