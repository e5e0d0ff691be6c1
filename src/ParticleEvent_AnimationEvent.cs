/*
 * Latches once OnTriggerByAnimation has been called; Reset clears the flag again.
 */
using UnityEngine;

public class ParticleEvent_AnimationEvent : ParticleEvent
{
    protected bool _isOn = false;

    public override void Reset()
    {
        base.Reset();
        _isOn = false;
    }

    protected override void Awake()
    {
        base.Awake();
        _isOn = false;
    }

    public void OnTriggerByAnimation()
    {
        _isOn = true;
    }

    protected override bool IsEventTriggerOn()
    {
        return _isOn;
    }
}
