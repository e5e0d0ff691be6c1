/*
 * Fires on the second consecutive Update that finds the system playing. It invokes the callback
 * once, since the latch then stops further checks.
 */
using UnityEngine;

public class ParticleEvent_StartPlay : ParticleEvent
{
    protected bool _prevPlayState = false;

    protected override bool IsEventTriggerOn()
    {
        if ( _prevPlayState && _ps.isPlaying )
        {
            if ( _eventAction != null )
            {
                _eventAction();
            }
            return true;
        }
        _prevPlayState = _ps.isPlaying;
        return false;
    }
}
