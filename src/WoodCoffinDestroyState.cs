/*
 * Handles a wooden coffin's destruction. Enter stops its shake, calls Drop, hides the mesh and
 * spawns the crash effect. It then times the effect by its longest particle lifetime and registers
 * the object as dying. Update removes the object from the dying list and destroys its GameObject
 * once there is no effect, the particles have stopped, or the timer has run out.
 */
using UnityEngine;

public class WoodCoffinDestroyState : WoodCoffinStateBase
{
    protected float _lifeTime = 0f;
    protected SimpleEffect _destroyEffect = null;

	public WoodCoffinDestroyState( StageObjectBase owner ) : base( owner )
	{
		_woodcoffin = owner as WoodCoffin;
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
        // The effect key comes from the coffin's _CrashEffectFullPathKey, which is set in
        // WoodCoffin.Awake.
        _destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_woodcoffin._CrashEffectFullPathKey, "AssetBundleCacheAutoDelete", _owner.transform, null);
        // A null effect yields an empty array, leaving _lifeTime at zero.
        var particles = null != _destroyEffect ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
        for (int i = 0; i < particles.Length; i++)
        {
            // Keeps the largest start lifetime; for example, particle systems at 0.5 and 2 seconds
            // give a 2 second timer.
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
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            // Reached when the particles report they are no longer alive or the timer has run out,
            // whichever comes first.
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject, 0f);
        }
    }

    public override void Leave()
    {
        
    }
}
