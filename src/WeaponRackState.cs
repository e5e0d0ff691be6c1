/*
 * Holds the weapon rack's states. The global and idle states are empty, and the damaged state
 * plays the clash clip once and then returns to idle. The destroy state stops shaking, drops
 * items, hides the mesh and spawns a destroy effect without asset-bundle caching. It sets a timer
 * to the longest particle start lifetime and marks the rack dead. Its Update looks only at that
 * timer; when it runs out, it removes and destroys the rack and deletes the effect.
 */
using UnityEngine;

public class WeaponRackStateBase : StageObjectStateBase
{
    /// <summary>
    /// Set with "as", so it is null when the owner is not a WeaponRack.
    /// </summary>
    protected WeaponRack _weaponRack;


    public WeaponRackStateBase(StageObjectBase owner)
        : base(owner)
    {
        _weaponRack = owner as WeaponRack;
    }
}


public class WeaponRackGlobalState : StageObjectGlobalStateBase
{
    public WeaponRackGlobalState(StageObjectBase owner)
        : base(owner)
    {
    }

    /// <summary>
    /// The empty override keeps the base global Update body from running.
    /// </summary>
    public override void Update()
    {
    }
}


public class WeaponRackIdleState : WeaponRackStateBase
{
    public WeaponRackIdleState(StageObjectBase owner)
        : base(owner)
    {
    }
}


public class WeaponRackDamegedState : WeaponRackStateBase
{
    public WeaponRackDamegedState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Play("clash_obj_ani", WrapMode.Once, false);
		base.PlayObjectSound(454212);
    }

    public override void Update()
    {
        // The rack returns to idle on the first frame the once-mode clip is not playing.
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.StageObjectIdle);
            return;
        }
    }

    public override void Leave()
    {
    }
}


public class WeaponRackDestroyState : WeaponRackStateBase
{
    protected SimpleEffect _destroyEffect;

    protected float _lifeTime;

    public WeaponRackDestroyState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
		if( _owner._PartsController != null )
		{
            // Shaking is stopped before the mesh is hidden.
            ShakeSupporter.ShakeStop( _owner._PartsController._MeshObject);
        }

        _owner.Drop();

        if( _owner._PartsController != null )
        {
            _owner._PartsController.SetVisible(false);
        }

        // 이펙트 .
        int effectKey = 566307;
		// The "AssetBundleNoCache" tag is used here, where the tree stump's destroy state uses
		// "AssetBundleCacheAutoDelete".
		_destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( effectKey , "AssetBundleNoCache" , _owner.transform );
		// With no effect, the array is empty and _lifeTime keeps its current value, so a fresh
		// state removes the rack on its first Update.
		ParticleSystem[] particleSystemArray = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];

		for( int i = 0; i < particleSystemArray.Length; ++i )
        {
            // The timer takes the largest start lifetime; systems at 0.8 and 1.5 give 1.5 seconds.
            if( _lifeTime < particleSystemArray[ i ].startLifetime )
            {
                _lifeTime = particleSystemArray[ i ].startLifetime;
			}
		}

		PlayObjectSound( 454211 );

		// Registered as dead now; Update later calls RemoveDieObject.
		SingletonGameObjectBase<ObjectManager>.Instance.DieObject( _owner._UniqueCode );
    }

    public override void Update()
    {
        _lifeTime -= Time.deltaTime;

        // Unlike the tree stump, particle liveness is never checked; only the timer decides.
        if (0 >= _lifeTime)
        {
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
            if (_destroyEffect != null)
            {
                // The effect is deleted after the owner is destroyed, and the field is then
                // cleared.
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_destroyEffect.GetHashCode() ,0f );
                _destroyEffect = null;
            }
        }
    }

    public override void Leave()
    {
    }
}
