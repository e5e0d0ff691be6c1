/*
 * Handles a tombstone's destruction. On entry it stops the mesh shake, calls Drop, hides the
 * parts, spawns the crash effect, plays a sound and marks the object dead. Update then removes the
 * dead entry and destroys the object once the effect is missing, has stopped, or its longest
 * particle start lifetime has passed.
 */
using UnityEngine;

public class TombstoneDestroyState : TombstoneStateBase
{
	protected SimpleEffect _destroyEffect;
	protected float _lifeTime;

	public TombstoneDestroyState(StageObjectBase owner)
		: base(owner)
	{
		// _Tombstone keeps the owner cast to Tombstone so its crash effect key can be read.
		_Tombstone = owner as Tombstone;
	}

	public override void Enter()
	{
		if (_owner._PartsController != null)
		{
			ShakeSupporter.ShakeStop(_owner._PartsController._MeshObject);
		}
		_owner.Drop();
		if (_owner._PartsController != null)
		{
			_owner._PartsController.SetVisible(false);
		}
		_destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_Tombstone._CrashEffectFullPathKey, "AssetBundleCacheAutoDelete", _owner.transform, null);
		// _lifeTime becomes the largest start lifetime among the effect's particles, or stays 0
		// when there is no effect. For example, systems of 1.2 and 2.0 seconds give 2.0.
		ParticleSystem[] particleSystems = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
		foreach (ParticleSystem particleSystem in particleSystems)
		{
			if (_lifeTime < particleSystem.startLifetime)
			{
				_lifeTime = particleSystem.startLifetime;
			}
		}
		PlayObjectSound(454215);
		SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
	}

	public override void Update()
	{
		// Both branches end the object the same way. A lifetime of 0 ends it on the first Update,
		// even if particles are still playing.
		_lifeTime -= Time.deltaTime;
		if (_destroyEffect == null)
		{
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject, 0f);
		}
		else if (!_destroyEffect._ParticleController.IsAlive || _lifeTime <= 0f)
		{
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject, 0f);
		}
	}

	public override void Leave()
	{
	}
}
