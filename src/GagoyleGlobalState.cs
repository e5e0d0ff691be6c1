/*
 * Global state handler that plays PlaySound animation events through the owner's audio controller
 * and reports them handled. Every other event is passed to MonsterGlobalState.OnMessage.
 */
using System;
using UnityEngine;
using OBTARIX;
using Protocol;
using Constants;

public class GagoyleGlobalState : MonsterGlobalState
{
    public GagoyleGlobalState(MonsterRootBase owner) : base(owner)
    {
    }

    /// <summary>
    /// Returning true early keeps PlaySound events from reaching the base OnMessage.
    /// </summary>
    public override bool OnMessage(System.Object senderObj, BaseEvent evt)
    {
        bool completeFunc = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent animationEvent = evt as AnimationEvent;

                switch (animationEvent._AniEventType)
                {
                    case AnimationEventType.PlaySound:
                        {
                            _owner._ObjectAudioController.PlaySound(animationEvent);
                            completeFunc = true;
                        }
                        break;
                }
                break;
        }

        if (completeFunc == true)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}
