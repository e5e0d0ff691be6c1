/*
 * Runs the orc archer's first skill, a bow shot driven by animation events. Enter caches the
 * arrow, bow and shot dummy transforms, or moves to ActorNextActionThink when there is no target.
 * StartAni shows an arrow held at the shot dummy, and MovingEnd records the bow position as the
 * shooting point. SpawnParticle 'wind_wing' places a detached effect at that point, EndAni hides
 * the held arrow, and Attack fires a projectile from it. Leave clears the shooting point and
 * removes the wind effect and the held arrow.
 */
using System.Collections.Generic;

using UnityEngine;

public class OrcArcherSkillActionState : MonsterSkillStateBase
{
    /// <summary>
    /// True from Enter until the MovingEnd event.
    /// </summary>
    protected bool _isLookAt = false;
    protected Transform _rightHandTrans = null;
    protected Transform _bowTrans = null;
    protected GameObject _arrowObj = null;
    protected SimpleEffect _windWing = null;
    protected Transform _attackTrans = null;
    /// <summary>
    /// Bow position captured at MovingEnd. It is null before then and reset to null by Leave.
    /// </summary>
    protected Vector3? _shootingPos = null;

    public OrcArcherSkillActionState(MonsterRootBase owner) : base(owner)
    {
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(1);
    }

    public override void Enter()
    {
        base.Enter();

        // Transforms are looked up once and then kept, because these fields persist between
        // entries of this state.
        if( _rightHandTrans == null )
        {
            _rightHandTrans = GameUtil.FindTransformByName( _owner.transform, "Dummy_arrow" );
        }

        if( _bowTrans == null )
        {
            _bowTrans = GameUtil.FindTransformByName( _owner.transform, "Dummy_bow001" );
        }

        // Without a target the state hands off at once, and the shot dummy lookup and _isLookAt
        // below are skipped.
        if( _owner._TargetObject == null )
        {
            _owner.ChangeState( Constants.ObjectState.ActorNextActionThink );
            return;
        }

        if( _attackTrans == null )
        {
            _attackTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
        }

        _isLookAt = true;
    }

    static Dictionary<string, int> beh;

    public override void Update()
    {
        base.Update();
    }

    public override void Leave()
    {
        base.Leave();

        // Clearing the point makes the next wind effect or shot wait for a new MovingEnd position.
        _shootingPos = null;
        _owner._NavAgentController.Stop();
        if( _windWing != null )
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _windWing.GetHashCode() );
            _windWing = null; 
        }

        if( _arrowObj != null )
        {
            // The arrow is destroyed rather than hidden, so the next StartAni loads and attaches a
            // new one.
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_arrowObj);
            _arrowObj = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;
        switch( evt._commonEventType )
        {
            case CommonEventType.AnimationEvent:
            {
                AnimationEvent animationEvent = evt as AnimationEvent;
                switch( animationEvent._AniEventType )
                {
                    // Neither MovingEnd nor SpawnParticle sets result, so the base handler also
                    // receives them.
                    case AnimationEventType.MovingEnd:
                    {
                        _isLookAt = false;
                        // The shot starts from where the bow is at this moment, not from the
                        // archer's own position.
                        _shootingPos = _bowTrans.position;
                    }
                    break;

                    case AnimationEventType.SpawnParticle:
                    {
                        switch(animationEvent._KeyName)
                        {
                            case "wind_wing":
                            {
                                _windWing = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
                                // The effect is reparented under the EffectManager object, so it
                                // stays where it was placed instead of moving with the archer.
                                _windWing.SetParent(((Component)SingletonGameObjectBase<EffectManager>.Instance).gameObject.transform);
                                // If MovingEnd has not arrived yet, the effect keeps the position
                                // it was created with.
                                if( _shootingPos != null )
                                    _windWing.transform.position = (Vector3)_shootingPos;
                            }
                            break;
                        }
                    }
                    break;

                    case AnimationEventType.EndAni:
                    {
                        // The held arrow is only hidden here. It is kept for the next StartAni and
                        // destroyed in Leave.
                        if( _arrowObj != null )
                            _arrowObj.SetActive(false);
                        result = true;
                    }
                    break;

                    case AnimationEventType.StartAni:
                    {
                        // The arrow is loaded once per stay in this state, and later StartAni
                        // events only show it again.
                        if( _arrowObj == null )
                        {
                            _arrowObj = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_owner.GetEffectPathKey("orc_archer_arrow"));
                            // The prefab's local pose is read before reparenting and written back
                            // afterwards. This is needed because Unity's parent assignment would
                            // otherwise change the local values to keep the world pose.
                            Vector3 pos = _arrowObj.transform.localPosition;
                            Quaternion q = _arrowObj.transform.localRotation;
                            GameUtil.NormalizeQuaternion(ref q);
                            _arrowObj.transform.parent = _attackTrans;
                            _arrowObj.transform.localPosition = pos;
                            _arrowObj.transform.localRotation = q;
                            // The first child's rotation is reset, so the child takes its
                            // orientation from the arrow root alone.
                            _arrowObj.transform.GetChild(0).localRotation = Quaternion.identity;
                        }
                        
                        if( _arrowObj != null )
                            _arrowObj.SetActive(true);
                        result = true;
                    }
                    break;

                    case AnimationEventType.Attack:
                    {
                        // Each shot gets its own state machine with ready, move and finish states.
                        StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
                        stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
                        stateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
                        stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());

                        Proj.ProjectileInfo projectileInfo = GameUtil.GetDefaultProjectileInfo( _owner, _BuffEvents );
                        // Lifetime is cut by the horizontal distance from the archer to the
                        // shooting point, with the archer's height used at both ends. For example,
                        // an archer at (0,0,0) and a shooting point at (3,2,4) lose 5 from
                        // _LifeValue.
                        projectileInfo._LifeValue -= Vector3.Distance( _owner.transform.position, new Vector3((float)_shootingPos.Value.x, _owner.transform.position.y, (float)_shootingPos.Value.z) );
                        Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("orc_archer_arrow"), "AssetBundleCacheAutoDelete", _shootingPos.Value, projectileInfo, stateMachine);
                        // The tail effect is attached under the projectile's model at zero offset
                        // and rotation, so it moves with the projectile.
                        GameObject tailGo = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_owner.GetEffectPathKey("tail_root"));
                        tailGo.transform.parent = projectile._ModelObject.transform;
                        tailGo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                        tailGo.transform.localRotation = Quaternion.identity;
                        GameObject shadowObj = SingletonBase<ShadowManager>.Instance.CreateShadow( projectile.gameObject, 1.0f, 0, 4003);
                        shadowObj.transform.localRotation = Quaternion.identity;
                        Vector3 pos = shadowObj.transform.localPosition;
                        // The shadow is lowered to y = -0.009 in local space under the projectile.
                        pos.y = -0.009f;
                        shadowObj.transform.localPosition = pos;
                        // This turns the projectile to face its move direction. The 0.01 factor
                        // only picks a nearby point and does not change the direction.
                        projectile.transform.LookAt(projectile.transform.position + projectileInfo._MoveDirection*0.01f);

                        result = true;
                    }
                    break;

                    // MovingStart needs no handling here, and with result still false it falls
                    // through to the base handler.
                    case AnimationEventType.MovingStart:
                    break;
                }
            }
            break;
        }
        
        if( result )
            return true;
        
        return base.OnMessage( senderObj, evt );
    }
}
