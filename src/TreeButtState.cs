/*
 * Holds the tree stump's states. The global and idle states do nothing. The damaged state plays
 * the clash clip once with its sound and returns to idle when the clip stops. The destroy state
 * stops shaking, triggers the drop, hides the mesh, spawns the destroy effect and marks the object
 * dead. It sets a timer to the longest particle start lifetime, and its Update removes and
 * destroys the object once the effect is missing, its particles are dead or the timer runs out.
 */
using UnityEngine;

public class TreeButtStateBase : StageObjectStateBase
{
    /// <summary>
    /// Set with "as", so it is null for an owner that is not a TreeButt.
    /// </summary>
    protected TreeButt _tree;

    public TreeButtStateBase(StageObjectBase owner)
        : base(owner)
    {
        _tree = owner as TreeButt;
    }
}


public class TreeButtGlobalState : StageObjectGlobalStateBase
{
    public TreeButtGlobalState(StageObjectBase owner)
        : base(owner)
    {
    }

    /// <summary>
    /// The empty override means the base global-state Update body never runs for the stump.
    /// </summary>
    public override void Update()
    {
    }
}


public class TreeButtIdleState : TreeButtStateBase
{
    public TreeButtIdleState(StageObjectBase owner)
        : base(owner)
    {
    }
}


public class TreeButtDamegedState : TreeButtStateBase
{
    public TreeButtDamegedState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        // The shared clash clip is played once; Update returns to idle when it stops.
        _owner._AnimationController.Play("clash_obj_ani", WrapMode.Once, false);
		base.PlayObjectSound(454219);
    }

    public override void Update()
    {
        if (_owner._AnimationController._IsPlaying == false)
        {
			// The stump returns to idle on the first frame the clip is no longer playing.
			_owner.ChangeState(Constants.ObjectState.StageObjectIdle);
            return;
        }
    }

    public override void Leave()
    {
    }
}


public class TreeButtDestroyState : TreeButtStateBase
{
    protected SimpleEffect _destroyEffect;

    protected float _lifeTime;

    public TreeButtDestroyState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        if (_owner._PartsController != null)
        {
            // Shaking is stopped before the parts are hidden.
            ShakeSupporter.ShakeStop( _owner._PartsController._MeshObject);
        }

        // Drop is called while the stump is still registered and before it is hidden.
        _owner.Drop();

        if (_owner._PartsController != null)
        {
            _owner._PartsController.SetVisible(false);
        }

        // 이펙트 .
        int effectKey = 566306;
        _destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectKey, "AssetBundleCacheAutoDelete", _owner.transform);
        // A null effect yields an empty array, so the loop leaves _lifeTime unchanged.
        ParticleSystem[] particleSystemArray = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];

        for (int i = 0; i < particleSystemArray.Length; ++i)
        {
            // The timer becomes the largest start lifetime; with systems at 1.2 and 2.5, _lifeTime
            // ends at 2.5.
            if (_lifeTime < particleSystemArray[i].startLifetime)
            {
                _lifeTime = particleSystemArray[i].startLifetime;
            }
        }

        PlayObjectSound(454218);

		// Marked dead now; RemoveDieObject is called from Update when the object is finally
		// destroyed.
		SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
    }

    public override void Update()
    {
        // The timer counts down before either exit check, including on the first frame.
        _lifeTime -= Time.deltaTime;

		// With no effect object, the stump is removed and destroyed on the first Update.
		if( _destroyEffect == null )
		{
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
			return;
        }

        // Removal happens on whichever comes first: the particle controller reporting no live
        // particles, or the timer reaching zero.
        if (_destroyEffect._ParticleController.IsAlive == false || _lifeTime <= 0f)
        {
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject( _owner._UniqueCode );
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
        }
    }

    public override void Leave()
    {
    }
}
