/*
 * Drives the knight's knock-back charge. Update runs until the clip passes a stop ratio or no
 * walkable ground lies ahead, and meanwhile sends the owner an Attack animation event every tick.
 * Each Attack event applies cloned knock-back buffs. The first event that finds targets ends the
 * charge through SetEndTime, spawns a hit effect and sound, and spreads secondary buffs. A
 * "knockbackattack" spawn event creates an effect that Leave deletes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserKnightKnockBackAttackState : UserPlayerKnockBackAttackState
{
    protected SimpleEffect _attackEffect;
    protected bool _isSetEnd;
    protected float _curTick;
    /// <summary>
    /// Fraction of clip length where the charge ends. Example: 0.72 of a 1.5 s clip is 1.08 s.
    /// </summary>
    protected float _stopRatio = 0.72f;
    /// <summary>
    /// Distance ahead of the owner that is probed for walkable NavMesh.
    /// </summary>
    protected float _checkLength = 0.002f;
    /// <summary>
    /// Search radius used around the probe point.
    /// </summary>
    protected float _checkRadius = 0.001f;
    /// <summary>
    /// Seconds between self-sent Attack events.
    /// </summary>
    protected float _attackTick = 0.1f;
    /// <summary>
    /// Loaded on the first SetEndTime and then cached for later entries.
    /// </summary>
    protected List<BuffEvent> _subKnockBackEvents;

    public UserKnightKnockBackAttackState( Player owner )
    : base( owner )
    {
        _stopRatio = 0.72f;
    }

    /// <summary>
    /// Ends the charge: it stops animation movement and jumps the clip to the stop ratio if it is
    /// earlier. It must run before the sub buffs are cloned in OnMessage, because it loads them.
    /// </summary>
    protected void SetEndTime()
    {
        _isSetEnd = true;
        if ( _owner._AnimationMoving != null )
        {
            _owner._AnimationMoving.AnimationMovingEnd();
        }
        
        if ( _owner._AnimationController._CurClip.time < _owner._AnimationController._CurClip.length * _stopRatio )
        {
            _owner._AnimationController._CurClip.time = _owner._AnimationController._CurClip.length * _stopRatio;
        }

        if ( _subKnockBackEvents == null )
        {
            _subKnockBackEvents = GameUtil.GetBuffs( 321992002, _owner );
        }
    }

    public override void Enter()
    {
        base.Enter();

        _isSetEnd = false;
        // The first self-sent attack fires one tick after Enter.
        _curTick = _attackTick;
    }

    public override void Update()
    {
        base.Update();
        if ( _isSetEnd == false )
        {
            // Reaching the ratio naturally ends the charge without SetEndTime, so animation
            // movement is not stopped and sub buffs are not loaded here.
            if ( _owner._AnimationController._CurClip.time >= _owner._AnimationController._CurClip.length * _stopRatio )
            {
                _isSetEnd = true;
                return;
            }

            //장애물에 부딪히는지 체크.
            var hit = new NavMeshHit();
            // No walkable NavMesh within the radius at the probe point is treated as hitting an
            // obstacle.
            if ( NavMesh.SamplePosition( _owner.transform.position + _owner.transform.forward * _checkLength, out hit, _checkRadius, _owner._NavAgentController.walkableMask ) == false )
            {
                SetEndTime();
                return;
            }

            if ( _curTick > 0.0f )
            {
                _curTick -= Time.deltaTime;
                if ( _curTick <= 0.0f )
                {
                    _curTick = _attackTick;
                    // Key index 0 routes through the owner's OnMessage to the Attack case below.
                    _owner.OnMessage( _owner, new AnimationEvent( _owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0 ) );
                }
            }
        }
    }

    public override bool OnMessage( object senderObj, BaseEvent evt )
    {
        var processed = false;
        if ( evt != null )
        {
            switch ( evt._commonEventType )
            {
            case CommonEventType.AnimationEvent:
                {
                    var aniEvent = evt as AnimationEvent;
                    switch ( aniEvent._AniEventType )
                    {
                    case AnimationEventType.Attack:
                        {
                            // The owner's buff list is cloned so each hit sends its own copies.
                            var knockBackEventsClone = GameUtil.CloneBuffList( _owner._KnockBackAttackBuffs );
                            _owner.SetSendBuffEvents( knockBackEventsClone );
                            var targets = SingletonGameObjectBase< ObjectManager >.Instance.SearchBuffsTargets( knockBackEventsClone );
                            if ( targets.Count > 0 )
                            {
                                SetEndTime();
                                var effect = SingletonGameObjectBase< EffectManager >.Instance.CreateEffect( _owner.GetEffectPathKey( "knockback_hit" ), "AssetBundleCacheAutoDelete", _owner.transform );
                                // The hit effect is reparented to the EffectManager, so it stays
                                // where it spawned, and is deleted after 1.5 s.
                                effect.SetParent( SingletonGameObjectBase< EffectManager >.Instance.gameObject.transform );
                                SingletonGameObjectBase< EffectManager >.Instance.DeleteEffect( effect.GetHashCode(), 1.5f );
                                SingletonGameObjectBase< OBTARIX.SoundManager >.Instance.Play( 453936 );
                                var subKnockBackEventsClone = GameUtil.CloneBuffList( _subKnockBackEvents );
                                _owner.SetSendBuffEvents( subKnockBackEventsClone );
                                SingletonGameObjectBase< ObjectManager >.Instance.AutoDistributionBuffs( subKnockBackEventsClone );
                            }
                            // Runs even when no target was found, with the empty list.
                            SingletonGameObjectBase< ObjectManager >.Instance.DistributionBuffEvents( targets, knockBackEventsClone );
                            processed = true;
                        }
                        break;
                    case AnimationEventType.SpawnEffect:
                        {
                            //OtherScreenEffect 수명 관리는 EffectManager 로 일임.
                            switch ( aniEvent._KeyName.ToLower() )
                            {
                            case "knockbackattack":
                                _attackEffect = SingletonGameObjectBase< EffectManager >.Instance.CreateEffect( _owner.GetEffectPathKey( aniEvent._KeyName.ToLower() ), "AssetBundleCacheAutoDelete", _owner.transform );
                                processed = true;
                                break;
                            }
                        }
                        break;
                    }
                }
                break;
            }
        }
        if ( processed )
        {
            return true;
        }
        return base.OnMessage( senderObj, evt );
    }

    /// <summary>
    /// Deletes the spawned charge effect at once, if one was created.
    /// </summary>
    public override void Leave()
    {
        base.Leave();
        if ( _attackEffect != null )
        {
            SingletonGameObjectBase< EffectManager >.Instance.DeleteEffect( _attackEffect.GetHashCode(), 0f );
            _attackEffect = null;
        }
    }
}
