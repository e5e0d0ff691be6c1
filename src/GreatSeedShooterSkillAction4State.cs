/*
 * Fires a fan of bubble projectiles from the monster's neck bone when its skill animation sends an
 * Attack event. Enter caches the neck bone before the base entry runs. StartSkillAnimation adds a
 * casting effect on the neck, OnMessage spawns particles, projectiles and their shadows from
 * animation events, and Leave deletes all three effects.
 */
using UnityEngine;
using Proj;

public class GreatSeedShooterSkillAction4State : MonsterSkillStateBase {

    /// <summary>
    /// Degrees of yaw between neighbouring projectiles in the fan.
    /// </summary>
    protected float _angle = 15;
    /// <summary>
    /// Number of projectiles per Attack event. The spawn loop produces 2 × (_count &gt;&gt; 1) + 1
    /// shots, which is exactly _count when _count is odd.
    /// </summary>
    protected int _count = 3;

    protected Transform _neck05Trans;
    protected SimpleParticle _startParticle;
    protected SimpleParticle _smokeParticle;
    protected SimpleEffect _castingEff;

    protected bool _isLookAt;

    /// <summary>
    /// World position of the neck bone, captured when the Attack event fires.
    /// </summary>
    protected Vector3? _shootingPos;

    public GreatSeedShooterSkillAction4State( MonsterRootBase owner ) : base( owner ) { }

    public override string GetSkillAnimationName() {
        return _owner.GetSkillAnimationName( 4 );
    }

    public override void Enter() {
        if( _neck05Trans == null ) {
            _neck05Trans = GameUtil.FindTransformByName( _owner.transform, "neck_05" );
        }

        _isLookAt = true;

        base.Enter();
    }

    public override void StartSkillAnimation() {
        base.StartSkillAnimation();
        _castingEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey( "atk4_casting" ), "AssetBundleCacheAutoDelete", _neck05Trans );
    }

    public override void Update() {
        base.Update();
    }

    public override void Leave() {
        base.Leave();

        if( _startParticle != null ) {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _startParticle.GetHashCode() );
            _startParticle = null;
        }

        if( _smokeParticle != null ) {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _smokeParticle.GetHashCode() );
            _smokeParticle = null;
        }

        if( _castingEff != null ) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _castingEff.GetHashCode() );
            _castingEff = null;
        }
    }

    public override bool OnMessage( object senderObj, BaseEvent evt ) {
        bool regist = false;
        switch( evt._commonEventType ) {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvt = evt as AnimationEvent;
                switch( aniEvt._AniEventType ) {
                    case AnimationEventType.MovingEnd:
                        _isLookAt = false;
                        break;

                    case AnimationEventType.SpawnParticle:
                        switch( aniEvt._KeyName ) {
                            // Only "bobble_start" and "1_smoke" are handled here. Other keys fall
                            // through to the base handler.
                            case "bobble_start": _startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( _owner.GetEffectPathKey( aniEvt._KeyName.ToLower() ), "AssetBundleCacheAutoDelete", _owner.transform ); regist = true; break;
                            case "1_smoke": _smokeParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( _owner.GetEffectPathKey( aniEvt._KeyName.ToLower() ), "AssetBundleCacheAutoDelete", _neck05Trans ); regist = true; break;
                        }
                        break;
                    case AnimationEventType.Attack:
                        Transform shootingPos = GameUtil.FindTransformByName( _owner.transform, "neck_05" );
                        _shootingPos = shootingPos.position;

                        // Example: with _count 3, halfCount is 1 and i runs over -1, 0 and 1,
                        // giving yaw offsets of -15, 0 and +15 degrees around the owner's facing.
                        int halfCount = _count >> 1;
                        bool bChallenger = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ExistType.Challenger);

                        for( int i=-halfCount;i<=halfCount;++i ) {
                            StateMachine<Constants.ObjectState, object> projState = new StateMachine<Constants.ObjectState, object>();
                            // Each projectile gets its own newly built ready, move and finish
                            // states.
                            projState.AddState( Constants.ObjectState.CommonStart, new ProjectileReadyState() );
                            projState.AddState( Constants.ObjectState.CommonMove, new ProjectileMoveState() );
                            projState.AddState( Constants.ObjectState.CommonEnd, new ProjectileFinish2State() );

                            ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo( _owner, _BuffEvents );
                            projInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey( "bobble_hit" );
                            // Lifetime is reduced by the horizontal distance from the owner to the
                            // neck. The neck's y is replaced by the owner's so only the
                            // ground-plane gap counts, and the range is measured from the owner's
                            // body rather than from the muzzle.
                            projInfo._LifeValue -= Vector3.Distance( _owner.transform.position, new Vector3( _shootingPos.Value.x, _owner.transform.position.y, _shootingPos.Value.z ) );

                            // The owner's rotation is combined with the per-shot yaw offset and
                            // then flattened to y = 0, so every shot travels level.
                            Vector3 dir = ( ( _owner.transform.localRotation * Quaternion.Euler( 0, _angle * i, 0 ) ) * Vector3.forward );
                            projInfo._MoveDirection = new Vector3( dir.x, 0, dir.z );

                            Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( _owner.GetEffectPathKey( "bobble" ), "AssetBundleCacheAutoDelete", _shootingPos.Value, projInfo, projState );
                            // Points the projectile along its move direction by looking at a point
                            // 0.01 units ahead.
                            proj.transform.LookAt( proj.transform.position + projInfo._MoveDirection * 0.01f );

                            // Challenger-marked monsters get a shadow sized 1.5 instead of 1.1.
                            float scale = 1.1f;
                            if (bChallenger)
                            {
                                scale = 1.5f;
                            }

                            GameObject pShadow = SingletonBase<ShadowManager>.Instance.CreateShadow( proj.gameObject, 1.0f * scale, 0.0f, Constants.ShadowType.Projectile );
                            pShadow.transform.localRotation = Quaternion.identity;
                            Vector3 shadowPos = pShadow.transform.localPosition;
                            // Places the shadow below the projectile by 90% of the neck's height
                            // above the owner, scaled by 100 in the shadow's local space. Example:
                            // a neck 0.02 above the owner gives a local y of -0.018 × 100 = -1.8.
                            shadowPos.y = ( _owner.transform.position.y - shootingPos.position.y ) * 0.9f * 100f;
                            pShadow.transform.localPosition = shadowPos;
                            pShadow.transform.localScale = Vector3.one;
                        }

                        regist = true;
                        break;
                }
                break;
        }

        if( regist ) { return true; }

        return base.OnMessage( senderObj, evt );
    }
}
