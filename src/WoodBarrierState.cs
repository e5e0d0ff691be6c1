/*
 * State classes for WoodBarrier. The base state keeps the owner cast to WoodBarrier, or null for
 * other owners. The damaged state plays the clash clip and the hit sound on entry and goes back to
 * idle once the clip ends. The destroy state stops shaking, drops and hides the object, spawns the
 * crash effect, plays the destruction sound and marks the object dead. Its Update destroys the
 * object when the effect is absent, stops being alive, or its longest particle lifetime has
 * elapsed.
 */
using UnityEngine;

public class WoodBarrierStateBase : StageObjectStateBase
{
	protected WoodBarrier _woodBarrier;

	public WoodBarrierStateBase(StageObjectBase owner)
		: base(owner)
	{
		_woodBarrier = owner as WoodBarrier;
	}
}

public class WoodBarrierGlobalState : StageObjectGlobalStateBase
{
	public WoodBarrierGlobalState(StageObjectBase owner)
		: base(owner)
	{
	}

	public override void Update()
	{
	}
}

public class WoodBarrierIdleState : WoodBarrierStateBase
{
	public WoodBarrierIdleState(StageObjectBase owner)
		: base(owner)
	{
	}
}

public class WoodBarrierDamegedState : WoodBarrierStateBase
{
	public WoodBarrierDamegedState(StageObjectBase owner)
		: base(owner)
	{

	}

	public override void Enter()
	{
		_owner._AnimationController.Play("clash_obj_ani");
		// Index 0 of the shared table is the hit sound.
		PlayObjectSound(WoodBarrier_Region006Sound.SetSoundPaths()[0]);
	}

	public override void Update()
	{
		if (!_owner._AnimationController._IsPlaying)
		{
			// Checked every frame, so the return to idle happens on the first frame the clip is no
			// longer playing.
			_owner.ChangeState(Constants.ObjectState.StageObjectIdle);
		}
	}

	public override void Leave()
	{
	}
}

public class WoodBarrierDestroyState : WoodBarrierStateBase
{
	protected SimpleEffect _destroyEffect;

	protected float _lifeTime = 0.0f;

	public WoodBarrierDestroyState(StageObjectBase owner)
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
			// The parts are hidden now, but destruction waits for the effect to finish.
			_owner._PartsController.SetVisible(false);
		}

		_destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_woodBarrier._CrashEffectFullPathKey, "AssetBundleCacheAutoDelete", _owner.transform);

		// A failed effect creation gives an empty array and a zero lifetime.
		ParticleSystem[] particles = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];

		for (int i = 0; i < particles.Length; ++i)
		{
			// Keeps the longest start lifetime, so 0.5 and 1.0 give 1.0.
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

		if (_destroyEffect == null)
		{
			// The dead entry is removed before the GameObject is destroyed.
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
			return;
		}

		// Whichever comes first ends the wait: the particles dying or the countdown reaching zero.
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
