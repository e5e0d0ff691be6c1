/*
 * Base component that latches _IsTriggerOn to true the first Update in which a subclass's
 * IsEventTriggerOn returns true. After that the check stops running until Reset. The base check
 * always returns false.
 */
using UnityEngine;

public class ParticleEvent : MonoBehaviour
{
    public bool _IsTriggerOn { get; protected set; }

    protected SimpleParticle _particle = null;
    protected ParticleSystem _ps = null;
    protected System.Action _eventAction = null;

    /// <summary>
    /// Clears the latch, particle and callback but keeps the cached ParticleSystem.
    /// </summary>
    public virtual void Reset()
    {
        _IsTriggerOn = false;
        _particle = null;
        _eventAction = null;
    }

    protected virtual void Awake()
    {
        _ps = gameObject.GetComponent<ParticleSystem>();
        _IsTriggerOn = false;
    }

    public virtual void Init(SimpleParticle particle, System.Action eventAction)
    {
        _particle = particle;
        _eventAction = eventAction;
    }

    protected virtual void Update()
    {
        if ( !_IsTriggerOn && IsEventTriggerOn() )
        {
            _IsTriggerOn = true;
        }
    }

    protected virtual bool IsEventTriggerOn()
    {
        return false;
    }
}
