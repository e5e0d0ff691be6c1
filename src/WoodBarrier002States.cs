/*
 * State classes for WoodBarrier002. The damaged state plays its clash clip and the hit sound on
 * entry, then returns to idle when the clip stops. The destroy state stops shaking, drops the
 * object, hides its parts, spawns the crash effect and records the longest particle start
 * lifetime. It also plays the destruction sound and marks the object dead. Update then counts that
 * lifetime down and destroys the object when the effect is missing, no longer alive, or the
 * countdown expires.
 */
using UnityEngine;

public class WoodBarrier002StateBase : StageObjectStateBase
{
	protected WoodBarrier002 _woodBarrier002;

	public WoodBarrier002StateBase(StageObjectBase owner)
		: base(owner)
	{
		// The cast yields null when the owner is not a WoodBarrier002.
		_woodBarrier002 = owner as WoodBarrier002;
	}
}

public class WoodBarrier002GlobalState : StageObjectGlobalStateBase
{
	public WoodBarrier002GlobalState(StageObjectBase owner)
		: base(owner)
	{
	}

	public override void Update()
	{
	}
}

public class WoodBarrier002IdleState : WoodBarrier002StateBase
{
	public WoodBarrier002IdleState(StageObjectBase owner)
		: base(owner)
	{
	}
}

public class WoodBarrier002DamegedState : WoodBarrier002StateBase
{
	public WoodBarrier002DamegedState(StageObjectBase owner)
		: base(owner)
	{

	}

	public override void Enter()
	{
		_owner._AnimationController.Play("clash_obj_ani02");
		PlayObjectSound(WoodBarrier_Region006Sound.SetSoundPaths()[0]);
	}

	public override void Update()
	{
		if (!_owner._AnimationController._IsPlaying)
		{
			_owner.ChangeState(Constants.ObjectState.StageObjectIdle);
		}
	}

	public override void Leave()
	{
	}
}

public class WoodBarrier002DestroyState : WoodBarrier002StateBase
{
	protected SimpleEffect _destroyEffect;

	protected float _lifeTime = 0.0f;

	public WoodBarrier002DestroyState(StageObjectBase owner)
		: base(owner)
	{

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
			// The parts are hidden at once, while the GameObject itself is destroyed later in
			// Update.
			_owner._PartsController.SetVisible(false);
		}

		_destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_woodBarrier002._CrashEffectFullPathKey, "AssetBundleCacheAutoDelete", _owner.transform);

		// No effect means an empty array, so the lifetime stays 0.
		ParticleSystem[] particles = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];

		for (int i = 0; i < particles.Length; ++i)
		{
			// Takes the maximum, so start lifetimes of 0.8 and 1.2 give 1.2.
			if (_lifeTime < particles[i].startLifetime)
			{
				_lifeTime = particles[i].startLifetime;
			}
		}

		PlayObjectSound(WoodBarrier_Region006Sound.SetSoundPaths()[1]);

		SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
	}

	public override void Update()
	{
		_lifeTime -= Time.deltaTime;

		// Without an effect, the object is removed on the first Update.
		if (_destroyEffect == null)
		{
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
			return;
		}

		// Either condition ends the wait; a lifetime of 1.2 with 0.1-second frames expires after
		// about 12 frames, even if the particles still report alive.
		if (!_destroyEffect._ParticleController.IsAlive
			|| _lifeTime <= 0.0f)
		{
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
		}
	}

	public override void Leave()
	{
	}
}
