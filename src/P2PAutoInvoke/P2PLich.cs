/*
 * Implements a passive that fires three effect projectiles in a fan around its owner. The
 * constructor registers the effect and sound codes that Active later uses. Each call to Active
 * builds three projectiles at the first target's position. Each one faces the owner's forward
 * direction turned by 0, 120 or 240 degrees and gets its own state machine. The ready state waits
 * the projectile's delay. The play state flies straight ahead until the distance travelled reaches
 * the life value or the shooter dies. The finish state shrinks the projectile to zero and marks it
 * finished.
 */
using OBTARIX;
using System.Collections.Generic;
using UnityEngine;

namespace P2PAutoInvoke
{
    public class P2PLich : P2PInvokePassive
    {
        public P2PLich( ObjectBase owner, int code, int id )
            : base( owner, code, id )
        {
            // Registers the effect and sound codes that Active creates and plays, so both are
            // shared combat assets before the passive fires.
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset( 568095 );
	        SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset( 457620 );
        }

        public override void Active( params object[] args )
        {
            if ( args == null )
            {
                Debug.LogError( "args is null" );
                return;
            }

            if ( args.Length < 1 )
            {
                Debug.LogError( "args.Length < 1" );
                return;
            }

            // Only targets[0] is used, and only as the common spawn point for all three
            // projectiles.
            List<ObjectBase> targets = args[0] as List<ObjectBase>;

            // One pass per projectile; the index chooses the yaw offset in the switch below.
            for ( int i = 0; i < 3; i++ )
            {
                // Each projectile gets its own info object, so the buff changes below don't reach
                // the other two projectiles.
                Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(
                    _Owner, _buffEvents );

                SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                    568095, "AssetBundleCacheAutoDelete",
                    _Owner.transform );

                // The effect is stopped and dropped from the manager's tracking right after it is
                // created, so the projectile drives it; P2PLichPlayState.Enter starts it again.
                effect.Stop();

                SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect( effect.GetHashCode() );
                projInfo._Effect = effect;
                // The first buff's tick time moves onto the projectile as its attack tick, and the
                // buff's own tick is zeroed. This needs _Buffs to hold at least one entry.
                projInfo._AttackTickTime = projInfo._Buffs[0]._BuffTickTime;
                projInfo._Buffs[0]._BuffTickTime = 0;
                for ( int j = 0; j < projInfo._Buffs.Count; j++ )
                {
                    projInfo._Buffs[j]._BuffAreaType = BuffAreaType.Rectangle;
                }

                Vector3 fwd = Vector3.zero;
                switch ( i )
                {
                    case 0:
                        fwd = _Owner.transform.forward;
                        break;
                    case 1:
                        // Turns the facing 120 degrees about Y. With the owner facing +Z this
                        // gives about (0.87, 0, -0.5).
                        fwd = _Owner.transform.rotation * Quaternion.Euler( new Vector3( 0f, 120f, 0f ) ) * Vector3.forward;
                        break;
                    case 2:
                        fwd = _Owner.transform.rotation * Quaternion.Euler( new Vector3( 0f, 240f, 0f ) ) * Vector3.forward;
                        break;
                }

                // Each projectile gets a fresh machine, because the states keep per-projectile
                // timers and cached references.
                StateMachine<Constants.ObjectState, object> fsm = new StateMachine<Constants.ObjectState, object>();
                fsm.SetGlobalState( new EffectProjectileGlobalState() );
                fsm.AddState( Constants.ObjectState.CommonStart, new P2PLichReadyState() );
                fsm.AddState( Constants.ObjectState.CommonMove, new P2PLichPlayState() );
                fsm.AddState( Constants.ObjectState.CommonEnd, new P2PLichFinishState() );

                Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( 0, null, targets[0].transform.position, projInfo, fsm,
                    _Owner.transform, true );
                // Reparenting under the ObjectManager keeps the projectile from following the
                // owner's later movement. The play state reads the forward direction that is set
                // afterwards.
                proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
                proj.transform.forward = fwd;
            }

            // The sound plays once per activation, not once per projectile.
            SingletonGameObjectBase<SoundManager>.Instance.Play(
                457620 );
        }
    }

    /// <summary>
    /// Counts down the projectile's _DelayTime each frame, then switches to CommonMove.
    /// </summary>
    public class P2PLichReadyState : BaseProjectileState
    {
        protected float _delayTime = 0f;
        protected EffectProjectile _effectProjectile;

        public P2PLichReadyState()
        {
        }

        public P2PLichReadyState(Projectile owner) :
            base(owner)
        {
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void Enter()
        {
            // Resolves the cast here when neither the owner constructor nor SetOwner has cached
            // it.
            if ( _effectProjectile == null )
            {
                _effectProjectile = _owner as EffectProjectile;
            }
            _delayTime = _effectProjectile._DelayTime;
        }

        public override void Update()
        {
            // Example: a delay of 0.5 at about 60 fps switches after roughly 30 frames. A delay of
            // zero or less switches on the first Update.
            if ( _delayTime > 0 )
            {
                _delayTime -= Time.deltaTime;
            }
            if ( _delayTime <= 0 )
            {
                _owner.ChangeState( Constants.ObjectState.CommonMove );
            }
        }

        public override void Leave()
        {
            _delayTime = 0;
        }
    }

    /// <summary>
    /// Moves the projectile in a straight line along its forward direction and ends it by distance
    /// travelled.
    /// </summary>
    public class P2PLichPlayState : BaseProjectileState
    {
        protected EffectProjectile _effectProjectile;
        protected float _atkElapsedTime = 0f;
        protected Transform _from;
        protected Transform _to;
        protected Vector3 _prevPosition = Vector3.zero;
        protected Vector3 _startPosition = Vector3.zero;

        public P2PLichPlayState()
        {
        }

        public P2PLichPlayState(Projectile owner) :
            base(owner)
        {
            _effectProjectile = _owner as EffectProjectile;
        }


        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);
            _effectProjectile = _owner as EffectProjectile;
        }


        public override void Enter()
        {
            base.Enter();
            // Restores full scale, since the finish state sets the scale to zero. It also starts
            // the effect that Active stopped.
            _effectProjectile.transform.localScale = Vector3.one;
            _effectProjectile._Effect.Play();
            _atkElapsedTime = 0;
            // The start position is the origin for the distance check in Update.
            _startPosition = _effectProjectile.transform.position;
            _prevPosition = _effectProjectile.transform.position;
        }

        public override void Update()
        {
            if ( _owner._ShootingOwner != null )
            {
                if ( _owner._ShootingOwner._IsDie )
                {
                    _effectProjectile.ChangeState( Constants.ObjectState.CommonEnd );
                }
            }
            
            // Example: velocity 10 at a deltaTime of 0.02 moves 0.2 units. The move still happens
            // in a frame where CommonEnd was just requested.
            _effectProjectile.transform.position += ( ( _effectProjectile.transform.forward *
                                                         _effectProjectile._Velocity *
                                                         Time.deltaTime ) );

            float diff = Vector3.Distance( _startPosition, _effectProjectile.transform.position );

            // Here _LifeValue acts as a travel distance. With life 15 and velocity 10, the
            // projectile ends after about 1.5 seconds.
            if ( _effectProjectile._LifeValue <= diff )
            {
                _effectProjectile.ChangeState( Constants.ObjectState.CommonEnd );
            }
        }
    }

    /// <summary>
    /// Hides the projectile by scaling it to zero and flags it finished through SetFinished.
    /// </summary>
    public class P2PLichFinishState : BaseProjectileState
    {
        public P2PLichFinishState()
        {
        }

        public P2PLichFinishState(Projectile owner) :
            base(owner)
        {
        }

        public override void Enter()
        {
            _owner.transform.localScale = new Vector3( 0, 0, 0 );
            _owner.SetFinished( true );
        }
    }
}
