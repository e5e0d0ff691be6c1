/*
 * Provides the mushroom's states. The damaged state plays the crash clip and sound and returns to
 * idle when the clip stops. The destroy state hides the mesh, spawns the crash effect and marks
 * the object dead. It removes and destroys the object once the effect stops, the longest particle
 * lifetime runs out, or no effect exists.
 */
using UnityEngine;

public class MushroomStateBase : StageObjectStateBase
{
    protected Mushroom _mushroom;

    public MushroomStateBase(StageObjectBase owner) :
        base(owner)
    {
        // The cast is made once here so the states can read Mushroom members such as the crash
        // effect key.
        _mushroom = owner as Mushroom;
    }
}

public class MushroomGlobalState : StageObjectGlobalStateBase
{
    public MushroomGlobalState(StageObjectBase owner) :
        base(owner)
    {
    }

    public override void Update()
    {
    }
}

public class MushroomIdleState : MushroomStateBase
{
    public MushroomIdleState(StageObjectBase owner) :
        base(owner)
    {
    }
}

public class MushroomDamegedState : MushroomStateBase
{
    public MushroomDamegedState(StageObjectBase owner) :
        base(owner)
    {
    }

    public override void Enter()
    {
        // The clip holds its last frame, and Update returns to idle once the controller stops
        // reporting it as playing.
        _owner._AnimationController.Play("clash_obj_ani", WrapMode.ClampForever, false);

		PlayObjectSound(Mushroom.GetDamageSoundPathKey());
	}

    public override void Update()
    {
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.StageObjectIdle);
        }
    }

    public override void Leave()
    {
    }
}

public class MushroomDestroyState : MushroomStateBase
{
    protected SimpleEffect _destroyEffect;

    protected float _lifeTime;

    public MushroomDestroyState(StageObjectBase owner) :
        base(owner)
    {
    }

    public override void Enter()
    {
        if (_owner._PartsController != null)
        {
            ShakeSupporter.ShakeStop(_owner._PartsController._MeshObject);
        }
        _owner.Drop();

        // Hiding the mesh is skipped when there is no parts controller.
        if (_owner._PartsController != null)
        {
            _owner._PartsController.SetVisible(false);
        }

		int effectId = _mushroom._CrashEffectFullPathKey;

		_destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			effectId,
			"AssetBundleCacheAutoDelete",
			_owner.transform);

        // The wait is the longest startLifetime across the effect's particle systems. With no
        // effect, it keeps its current value.
        ParticleSystem[] particles = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];

        for (int i = 0; i < particles.Length; i++)
        {
            if(_lifeTime < particles[i].startLifetime)
                _lifeTime = particles[i].startLifetime;
        }

        // sound
        PlayObjectSound(454213);

        // Marks the object dead now. Update carries out the removal.
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
    }

    public override void Update()
    {
        // The timer counts down every frame, even when no effect exists.
        _lifeTime -= Time.deltaTime;

        // Three conditions lead to the same removal: no effect was created, the effect's particles
        // have stopped, or the longest lifetime has run out. For example, with a 3 s lifetime and
        // particles that stop at 2 s, the object is removed at 2 s.
        if (_destroyEffect == null)
        {
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
        }
        else if (_destroyEffect._ParticleController.IsAlive == false || _lifeTime <= 0.0f)
        {
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
        }
    }

    public override void Leave()
    {
  
    }
}
