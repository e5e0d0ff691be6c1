/*
 * State classes for Cart's state machine. The damaged state plays the hit sound on entry and
 * returns to idle once the animation controller stops playing. The destroy state stops shaking,
 * drops the object, spawns the crash effect, plays the destroy clip and sound, and marks the
 * object dead. Each later Update waits for the clip to finish, then for a one-second disappear,
 * and then for the effect to end or its longest particle lifetime to run out. Only then does it
 * unregister and destroy the object.
 */
using UnityEngine;

public class CartStateBase : StageObjectStateBase
{
	protected Cart _cart;

	public CartStateBase(StageObjectBase owner)
		: base(owner)
	{
		// The cast yields null when the owner is not a Cart.
		_cart = owner as Cart;
	}
}

public class CartGlobalState : StageObjectGlobalStateBase
{
	public CartGlobalState(StageObjectBase owner)
		: base(owner)
	{
	}

	public override void Update()
	{
	}
}

public class CartIdleState : CartStateBase
{
	public CartIdleState(StageObjectBase owner)
		: base(owner)
	{
	}
}

public class CartDamegedState : CartStateBase
{
	private string _animationName = string.Empty;

	public CartDamegedState(StageObjectBase owner)
		: base(owner)
	{

	}

	public override void Enter()
	{
		PlayObjectSound(CartSound.SetSoundPaths()[0]);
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

public class CartDestroyState : CartStateBase
{
	protected SimpleEffect _destroyEffect;

	protected float _lifeTime = 0.0f;

	private bool bDisappearBegin;

	protected DisappearObject _disappearObj;

	private string _animationName = string.Empty;

	public CartDestroyState(StageObjectBase owner)
		: base(owner)
	{
		// The name is copied when the state is constructed, so later changes to
		// _cart._animationName do not reach this state.
		_animationName = _cart._animationName;
	}

	public override void Enter()
	{
		if(_owner._PartsController != null)
		{
			ShakeSupporter.ShakeStop(_owner._PartsController._MeshObject);
		}

		_owner.Drop();

		_destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_cart._CrashEffectFullPathKey, "AssetBundleCacheAutoDelete", _owner.transform);

		// A null effect yields an empty array, which leaves _lifeTime at 0.
		ParticleSystem[] particles = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];

		for (int i = 0; i < particles.Length; ++i)
		{
			// Keeps the largest start lifetime, so particles of 1.5 and 2.0 seconds give 2.0.
			if (_lifeTime < particles[i].startLifetime)
			{
				_lifeTime = particles[i].startLifetime;
			}
		}

		_owner._AnimationController.Play(_animationName);

		PlayObjectSound(CartSound.SetSoundPaths()[1]);

		// The object is marked dead here, and Update removes that entry just before destroying the
		// GameObject.
		SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
	}

	public override void Update()
	{
		// The countdown starts on the first Update even while the clip plays, so animation time is
		// subtracted from the particle lifetime.
		_lifeTime -= Time.deltaTime;

		if (_owner._AnimationController._IsPlaying)
			return;

		// The DisappearObject is fetched or added, then started, only once, guarded by
		// bDisappearBegin.
		if (!bDisappearBegin)
		{
			_disappearObj = _owner.gameObject.GetComponent<DisappearObject>();

			if(_disappearObj == null)
			{
				_disappearObj = _owner.gameObject.AddComponent<DisappearObject>();
			}
			_disappearObj.SetDestroy(false);
	        _disappearObj.Init(1.0f, null);

			bDisappearBegin = true;
		}

		if(_disappearObj != null && !_disappearObj._IsComplete)
			return;

		if (_destroyEffect == null)
		{
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
			return;
		}

		// Destruction happens once the particles report not alive or the countdown reaches zero,
		// whichever comes first.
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
