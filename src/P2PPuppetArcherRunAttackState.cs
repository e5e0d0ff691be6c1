/*
 * Plays the archer's run attack on a networked puppet, creating the run-attack effect on its spawn
 * cue and passing every other event to the base state; Leave deletes that effect after the base
 * leave.
 */
using UnityEngine;

public class P2PPuppetArcherRunAttackState : P2PPuppetPlayerRunAttackState
{
    protected SimpleEffect _attackEffect;

    public P2PPuppetArcherRunAttackState(P2PPuppetStateHandler handler) : base(handler)
    {

    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        if (evt == null)
            return false;

        bool isDelegatedHandle = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvt = evt as AnimationEvent;

                switch (aniEvt._AniEventType)
                {
                    case AnimationEventType.SpawnEffect:
                        switch (aniEvt._KeyName.ToLower())
                        {
                            // Only this lower-cased key creates the effect and counts as handled;
                            // other keys fall through to the base handler.
                            case "runattack":
                                _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                                    _handler._Owner.GetEffectPathKey(aniEvt._KeyName.ToLower()),
                                    "AssetBundleCacheAutoDelete", 
                                    _handler._Owner.transform);
                                isDelegatedHandle = true;
                            break;
                        }
                    break;
                }
            break;
        }

        if (false == isDelegatedHandle)
            return base.OnMessage(senderObj, evt);

        return isDelegatedHandle;
    }

    public override void Leave()
    {
        base.Leave();
        

        // Runs whether or not the effect was created; clearing the field makes a second leave do
        // nothing.
        if (null != _attackEffect)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }
}
