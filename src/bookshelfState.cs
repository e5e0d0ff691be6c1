/*
 * State classes for Bookshelf. The damaged state plays the clash clip and the hit sound on entry
 * and returns to idle once the clip stops. The destroy state stops shaking, drops and hides the
 * object, spawns the crash effect from the owner's key, records the longest particle lifetime,
 * plays the destruction sound and marks the object dead. Update counts the lifetime down and
 * destroys the object when the effect is missing, dead, or its time is up.
 */
using UnityEngine;

public class BookshelfStateBase : StageObjectStateBase
{
	protected Bookshelf _bookshelf;

	public BookshelfStateBase(StageObjectBase owner)
		: base(owner)
	{
		// The cast yields null when the owner is not a Bookshelf.
		_bookshelf = owner as Bookshelf;
	}
}

public class BookshelfGlobalState : StageObjectGlobalStateBase
{
	public BookshelfGlobalState(StageObjectBase owner)
		: base(owner)
	{
	}

	public override void Update()
	{
	}
}

public class BookshelfIdleState : BookshelfStateBase
{
	public BookshelfIdleState(StageObjectBase owner)
		: base(owner)
	{
	}
}

public class BookshelfDamegedState : BookshelfStateBase
{
	public BookshelfDamegedState(StageObjectBase owner)
		: base(owner)
	{

	}

	public override void Enter()
	{
		_owner._AnimationController.Play("clash_obj_ani");
		PlayObjectSound(BookshelfSound.GetSoundPaths()[0]);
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

public class BookshelfDestroyState : BookshelfStateBase
{
	protected SimpleEffect _destroyEffect;

	protected float _lifeTime = 0.0f;

	public BookshelfDestroyState(StageObjectBase owner)
		: base(owner)
	{
		// Repeats the base constructor's cast, with the same result.
		_bookshelf = owner as Bookshelf;
	}

	public override void Enter()
	{
		if (_owner._PartsController != null)
		{
			ShakeSupporter.ShakeStop(_owner._PartsController._MeshObject);
		}

		_owner.Drop();

		_owner._PartsController.SetVisible(false);

		// The key is read at entry, so a value a subclass set in Awake is the one used.
		int destroyEffectKey = _bookshelf._CrashEffectFullPathKey;

		_destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(destroyEffectKey, "AssetBundleCacheAutoDelete", _owner.transform);

		// A null effect gives an empty array and a zero lifetime.
		ParticleSystem[] particles = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];

		for (int i = 0; i < particles.Length; ++i)
		{
			if (_lifeTime < particles[i].startLifetime)
			{
				// Keeps the maximum, so 1.0 and 3.0 give 3.0.
				_lifeTime = particles[i].startLifetime;
			}
		}

		PlayObjectSound(BookshelfSound.GetSoundPaths()[1]);

		SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
	}

	public override void Update()
	{
		_lifeTime -= Time.deltaTime;

		// With no effect, the object is unregistered and destroyed on the first Update.
		if (_destroyEffect == null)
		{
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
