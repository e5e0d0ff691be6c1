/*
 * Global state for a preview model: for PlaySound animation events it plays the sound through the
 * owner's audio controller, creating that controller on first use. Every other event is ignored,
 * and OnMessage always returns false.
 */
using Constants;

public class HeroPreviewGlobalState : State<object>
{
    protected HeroActorPreviewModel _owner;

    public HeroPreviewGlobalState(HeroActorPreviewModel owner)
    {
        _owner = owner;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                var evet = evt as AnimationEvent;
                switch (evet._AniEventType)
                {
                    case AnimationEventType.PlaySound:
                        if (_owner._ObjectAudioController == null)
                        {
                            _owner.SetAudioController();
                        }

                        _owner._ObjectAudioController.PlaySound(evet);

                        break;
                }
                break;
            default:
                break;
        }

        return false;
    }
}
