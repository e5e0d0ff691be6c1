/*
 * Puppet version of the lightning smite skill. At skill level every Attack animation event is
 * swallowed. The nested play state swallows only Attack events with key index 1 or 2 and hands any
 * others to its base. The ready and finish states add nothing beyond their constructors.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Remote copy of the smite skill; attack frame events are consumed so frame-driven logic does
/// not run again on this client.
/// </summary>
public class P2PPuppetLightningSmite : LightningSmite
{
    public P2PPuppetLightningSmite() : base()
    {

    }

    public override bool OnMessage( object senderObj, BaseEvent evt )
    {
        if( evt != null ) 
        {
            switch( evt._commonEventType )
            {
            case CommonEventType.AnimationEvent:
                AnimationEvent animEvt = evt as AnimationEvent;
                switch( animEvt._AniEventType )
                {
                case AnimationEventType.Attack:
                    // Every attack frame event stops here; the base handler never sees it.
                    return true;
                }
                // Other animation event types fall through to the base handler.
                break;
            }
        }

        return base.OnMessage( senderObj, evt );
    }






    /// <summary>
    /// Passes both constructors to SmiteReadyState; its Enter override only calls base.
    /// </summary>
    protected class P2PPuppetSmiteReadyState : SmiteReadyState
    {
        public P2PPuppetSmiteReadyState() : base()
        {
        }

        public P2PPuppetSmiteReadyState(Projectile owner) : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();
        }
    }

    protected class P2PPuppetSmitePlayState : SmitePlayState
    {
        /// <summary>
        /// Both constructors only forward to the base play state.
        /// </summary>
        public P2PPuppetSmitePlayState( List<BuffEvent> subBuffEvents ) : base(subBuffEvents)
        {

        }

        public P2PPuppetSmitePlayState(Projectile owner) : base(owner)
        {

        }

        /// <summary>
        /// Key index 1 or 2 returns true without reaching base; an Attack event with key index 3,
        /// or any non-Attack event, goes to base.OnMessage.
        /// </summary>
        public override bool OnMessage(object sender, BaseEvent evt)
        {
            bool ret = false;

            AnimationEvent des;
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        des = evt as AnimationEvent;
                        switch (des._AniEventType)
                        {
                            case AnimationEventType.Attack:
                                {
                                    switch( des._KeyIndex )
                                    {
                                        case 1:
                                            {
                                                ret = true;
                                            }
                                            break;
                                        case 2:
                                            {
                                                ret = true;
                                            }
                                            break;
                                    }
                                }
                                break;
                        }

                    }
                    break;
            }

            // True here means the event was handled, so base is skipped.
            if( ret ) { return true; }

            return base.OnMessage( sender, evt );
        }
    }

    protected class P2PPuppetSmiteFinishState : SmiteFinishState
    {
        public P2PPuppetSmiteFinishState() : base()
        {
        }

        public P2PPuppetSmiteFinishState(Projectile owner) : base(owner)
        {
        }
    }
}
