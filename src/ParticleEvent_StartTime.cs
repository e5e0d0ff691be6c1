/*
 * Fires after the system's startDelay has counted down. Example: 0.5 fires after about half a
 * second.
 */
using UnityEngine;

public class ParticleEvent_StartTime : ParticleEvent
{
    protected float _delayTime = 0f;
    protected bool _prevPlayState = false;
    private float _startDelay = 0f;

    public override void Reset()
    {
        base.Reset();
        // A reused effect waits its start delay again.
        _delayTime = _startDelay;
    }

    protected override void Awake()
    {
        base.Awake();
        _startDelay = _ps.startDelay;
        _delayTime = _startDelay;
    }

    protected override void Update()
    {
        base.Update();

        // With a startDelay of 0, the check runs before this decrement, so it fires on the second
        // Update.
        if ( _delayTime >= 0f )
        {
            _delayTime -= Time.deltaTime;
        }
    }

    protected override bool IsEventTriggerOn()
    {
        if ( _delayTime < 0f )
        {
            return true;
        }

        return false;
    }
}
