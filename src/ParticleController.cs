/*
 * Collects an effect's particle systems, animations and particle events when it wakes, then
 * controls its playback. The root systems are the ones with no ParticleSystem on their parent.
 * Play, Stop and IsAlive act only on these roots, while SetPlaySpeed touches every collected
 * system and animation state. Awake stops everything first, then starts playback at once, or
 * through QualificationController.Init's callback when that component is present.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleController : MonoBehaviour
{
    /// <summary>
    /// The root systems, filled in Awake.
    /// </summary>
    public List<ParticleSystem> _ParentParticleSystems { get; protected set; }
    public List<ParticleSystem> _ParticleSystems { get; protected set; }
    public List<ParticleEvent> _ParticleEvents { get; protected set; }
    public List<Animation> _Animations { get; protected set; } // 애니메이션 컨트롤
    public ObjectBase _Owner { get; protected set; }

    protected void Awake()
    {
        _ParentParticleSystems = new List<ParticleSystem>();
        _ParticleEvents = new List<ParticleEvent>();
        _ParticleSystems = new List<ParticleSystem>();
        _Animations = new List<Animation>();

        _Owner = gameObject.GetComponent<ObjectBase>();
        if ( _Owner != null )
        {
            // Shadow casting and receiving are turned off only when an ObjectBase sits on the same
            // object. This search includes inactive children, unlike the later searches.
            ParticleSystem[] list = GetComponentsInChildren<ParticleSystem>( true );
            for ( int i = 0; i < list.Length; ++i )
            {
                ParticleSystemRenderer renderer = list[i].renderer as ParticleSystemRenderer;
                if ( renderer != null )
                {
                    renderer.castShadows = false;
                    renderer.receiveShadows = false;
                }
            }
        }

        Animation[] anis = gameObject.GetComponentsInChildren<Animation>();
        if ( anis != null )
        {
            for ( int i = 0; i < anis.Length; i++ )
            {
                _Animations.Add( anis[i] );
            }
        }

        // If this object has its own ParticleSystem, only that system is collected, and child
        // systems go into neither list.
        ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
        if ( ps != null )
        {
            _ParentParticleSystems.Add( ps );
            _ParticleSystems.Add( ps );
        }
        else
        {
            ParticleSystem[] pss = gameObject.GetComponentsInChildren<ParticleSystem>();
            if ( pss.Length > 0 )
            {
                for ( int i = 0; i < pss.Length; i++ )
                {
                    _ParticleSystems.Add( pss[i] );
                    // Example: for child A (with a ParticleSystem) holding B (with one too), both
                    // are collected, but only A is a root.
                    bool hasRoot = true;
                    if ( pss[i].transform.parent != null )
                    {
                        if ( pss[i].transform.parent.GetComponent<ParticleSystem>() != null )
                        {
                            hasRoot = false;
                        }
                    }

                    if ( hasRoot )
                    {
                        _ParentParticleSystems.Add( pss[i] );
                    }
                }
            }
        }

        // Stopping and clearing first means playback always begins from an empty state.
        Stop();

        ParticleEvent[] particleEvents = gameObject.GetComponentsInChildren<ParticleEvent>();
        if ( particleEvents.Length > 0 )
        {
            for ( int i = 0; i < particleEvents.Length; i++ )
            {
                _ParticleEvents.Add( particleEvents[i] );
            }
        }

        InitQualification();
    }

    /// <summary>
    /// True when no events exist, and otherwise only when every event has latched.
    /// </summary>
    public bool IsTriggerOn
    {
        get {
            if ( _ParticleEvents == null )
            {
                return true;
            }

            for ( int i = 0; i < _ParticleEvents.Count; ++i )
            {
                if ( !_ParticleEvents[i]._IsTriggerOn )
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// False when no root systems were found.
    /// </summary>
    public bool IsAlive
    {
        get
        {
            if ( _ParentParticleSystems.Count == 0 )
            {
                return false;
            }

            for ( int i = 0; i < _ParentParticleSystems.Count; ++i )
            {
                if ( _ParentParticleSystems[i].IsAlive() )
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// With a QualificationController present, playback waits for its callback instead of starting
    /// here.
    /// </summary>
    protected void InitQualification()
    {
        QualificationController qualification = gameObject.GetComponent<QualificationController>();
        if ( qualification != null )
        {
            qualification.Init( WakeUp );
        }
        else
        {
            WakeUp();
        }
    }

    public void WakeUp()
    {
        Play();
    }

    /// <summary>
    /// Resets speed, clears any legacy emitter, then rewinds each root to time 0 and plays it.
    /// </summary>
    public void Play()
    {
        SetPlaySpeed( 1f );

        for ( int i = 0; i < _ParentParticleSystems.Count; ++i )
        {
            if ( _ParentParticleSystems[i].particleEmitter != null )
            {
                _ParentParticleSystems[i].particleEmitter.ClearParticles();
            }

            _ParentParticleSystems[i].time = 0;
            _ParentParticleSystems[i].Play();

            if ( !_ParentParticleSystems[i].loop )
            {
                _ParentParticleSystems[i].Clear();
            }
        }
    }

    public void Stop()
    {
        SetPlaySpeed(1f);

        for ( int i = 0; i < _ParentParticleSystems.Count; ++i )
        {
            _ParentParticleSystems[i].Stop();
            if ( !_ParentParticleSystems[i].loop )
            {
                _ParentParticleSystems[i].Clear();
            }
        }
    }

    /// <summary>
    /// Applies the speed to every collected system. It also applies it to each animation state, but
    /// only for animations that have a clip set.
    /// </summary>
    public void SetPlaySpeed(float speed)
    {
        for ( int i = 0; i < _ParticleSystems.Count; i++ )
        {
            _ParticleSystems[i].playbackSpeed = speed;
        }
        for ( int i = 0; i < _Animations.Count; i++ )
        {
            if ( _Animations[i] != null && _Animations[i].clip != null )
            {
                foreach ( AnimationState state in _Animations[i] )
                {
                    state.speed = speed;
                }
            }
        }
    }
}
