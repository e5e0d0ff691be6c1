/*
 * Handles a wooden box's destruction. Enter stops its shake, calls Drop, hides the mesh and spawns
 * the crash effect. It then times the effect by its longest particle lifetime and registers the
 * object as dying. Update removes the object from the dying list and destroys its GameObject once
 * there is no effect, the effect has stopped, or the timer has run out.
 */
using UnityEngine;

public class WoodBoxDestroyState : WoodBoxStateBase
{
    protected float _lifeTime = 0;
    protected SimpleEffect _destroyEffect = null;

	public WoodBoxDestroyState( StageObjectBase owner ) : base( owner )
	{
	}

    public override void Enter()
    {
        // Stops any shake on the mesh before it is hidden.
        if (null != _owner._PartsController)
        {
            ShakeSupporter.ShakeStop(_owner._PartsController._MeshObject);
        }

        _owner.Drop();
        _owner._PartsController.SetVisible(false);
        _destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_woodBox._CrashEffectFullPathKey, "AssetBundleCacheAutoDelete", _owner.transform, null);
        // A null effect yields an empty array, so _lifeTime keeps its starting value of zero.
        var particles = null != _destroyEffect ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
        for (int i = 0; i < particles.Length; i++)
        {
            // Keeps the longest start lifetime among the particle systems; for example, lifetimes
            // of 0.8 and 1.5 seconds give a 1.5 second timer.
            if (_lifeTime < particles[i].startLifetime)
            {
                _lifeTime = particles[i].startLifetime;
            }
        }

        PlayObjectSound(454215);
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
    }
    
    public override void Update()
    {
        _lifeTime -= Time.deltaTime;
        // Without an effect there is nothing to wait for, so removal happens on the first Update.
        if (null == _destroyEffect)
        {
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject, 0f);
        }
        else if (_destroyEffect._ParticleController.IsAlive == false || _lifeTime <= 0)
        {
            // Reached when the particle controller reports it has finished or the longest start
            // lifetime has elapsed, whichever comes first.
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject, 0f);
        }
    }

    public override void Leave()
    {
        
    }
}
