/*
 * Implements a breakable stone. The object builds idle, damaged and destroy states and turns
 * damage buffs into hit point loss, a hit sound and a beaten effect. The damaged state plays a
 * sound and returns to idle when the animation stops. The destroy state hides the mesh, spawns a
 * break effect and marks the object dead, then waits for the longest particle lifetime before
 * removing it. Two static classes list the sound and effect keys that the states use.
 */
using UnityEngine;

public class MagmaStoneStateBase : StageObjectStateBase
{
	protected MagmaStone_Region006 _mamgaStone;

	public MagmaStoneStateBase(StageObjectBase owner) :
		base(owner)
	{
		_mamgaStone = owner as MagmaStone_Region006;
	}
}

public class MagmaStoneGlobalState : StageObjectGlobalStateBase
{
	public MagmaStoneGlobalState(StageObjectBase owner) :
		base(owner)
	{
	}

	public override void Update()
	{
	}
}

public class MagmaStoneIdleState : MagmaStoneStateBase
{
	public MagmaStoneIdleState(StageObjectBase owner) :
		base(owner)
	{
	}
}

public class MagmaStoneDamegedState : MagmaStoneStateBase
{
	public MagmaStoneDamegedState(StageObjectBase owner) :
		base(owner)
	{
	}

	/// <summary>
	/// This only plays the damage sound and starts no animation, so Update leaves the state as soon
	/// as the controller is not already playing.
	/// </summary>
	public override void Enter()
	{
		// sound
		PlayObjectSound(454212);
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

public class MagmaStoneDestroyState : MagmaStoneStateBase
{
	protected SimpleEffect _destroyEffect;

	protected float _lifeTime;

	public MagmaStoneDestroyState(StageObjectBase owner) :
		base(owner)
	{
	}

	public override void Enter()
	{
		// Any shake on the mesh is stopped before the object is dropped and hidden.
		if (_owner._PartsController != null)
		{
			ShakeSupporter.ShakeStop(_owner._PartsController._MeshObject);
		}
		_owner.Drop();

        _owner._PartsController.SetVisible(false);

		_destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(1305,
																						"AssetBundleNoCache", 
																						_owner.transform);

		// If no effect was created, this array is empty and _lifeTime keeps its current value. At
		// zero, the first Update removes the object.
		ParticleSystem[] particles = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];

		// Takes the largest startLifetime among the effect's particle systems. For example,
		// systems of 1.2 s and 2.5 s give a wait of 2.5 s.
		for (int i = 0; i < particles.Length; i++)
		{
			if(_lifeTime < particles[i].startLifetime)
				_lifeTime = particles[i].startLifetime;
		}

		// sound
		PlayObjectSound(457100);

        // DieObject marks the object dead now. Removal from the dead list and destruction of the
        // GameObject wait until Update sees the timer run out.
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
	}

	public override void Update()
	{
		// Counts the wait down by frame time. The removal branch runs once it reaches zero or
		// less.
		_lifeTime -= Time.deltaTime;

		if (_lifeTime <= 0.0f)
		{
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);

			if (_destroyEffect != null)
			{
				// The effect is deleted through its hash code, which is the key given to
				// EffectManager here.
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_destroyEffect.GetHashCode());
				_destroyEffect = null;
			}
		}
	}

	public override void Leave()
	{
  
	}
}

public class MagmaStone_Region006Sound
{
    /// <summary>
    /// Built on the first request and then shared, so each call returns the same array instance.
    /// </summary>
    private static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
			_soundPaths = new int[] 
			{ 
				454212,
				457100
			};
        }
    }

	public static int[] GetSoundPaths()
    {
        SetSounds();
	    return _soundPaths;
    }
}

public class MagmaStone_Region006Effect
{
    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (_effectPaths == null)
        {
            _effectPaths = new int[] 
			{ 
				1305,
			};
        }
    }

	public static int[] GetEffectPaths()
    {
        SetEffects();
	    return _effectPaths;
    }
}

public class MagmaStone_Region006 : StageObjectBase, IShatteringObject
{
	/// <summary>
	/// Every state is registered before the switch to idle, so ChangeState can find the idle state.
	/// </summary>
	public override void InitStateMachine()
	{
		MagmaStoneGlobalState globalState = new MagmaStoneGlobalState(this);
		_StateMachine.SetGlobalState(globalState);

		MagmaStoneIdleState idleState = new MagmaStoneIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

		MagmaStoneDamegedState damegedState = new MagmaStoneDamegedState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, damegedState);

		MagmaStoneDestroyState destroyState = new MagmaStoneDestroyState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, destroyState);

		ChangeState(Constants.ObjectState.StageObjectIdle);
	}

	public override void InitMeshObjectComponent()
	{
		// Without a mesh this returns early and leaves both the damage sound key and the animation
		// controller unset.
		if (_PartsController._MeshObject == null)
		{
			return;
		}

		_damageSoundPathKey = GetDamageSoundPathKey();

		// Reuses an animation controller already on the mesh, or adds one.
		_AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();

		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
		}

		_AnimationController.Initialize(this, string.Empty, Constants.Path.Effect_PATH + "Background/clash_obj/");
	}

	public static int GetDamageSoundPathKey()
	{
		return 454212;
	}

	/// <summary>
	/// Only DamageEvent buffs have any effect. Null is returned in every case, so no buff is kept
	/// on this object.
	/// </summary>
	public override Buff TakeBuff(BuffEvent buffEvent)
	{
		DamageEvent damageEvent = buffEvent as DamageEvent;

		if (damageEvent != null)
		{
			TakeDamage(damageEvent);
		}

		return null;
	}

	public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
	{
		DamageEvent damageEvent = buffEvent as DamageEvent;

		if (damageEvent == null)
		{
			return;
		}

		// Hit points drop by the event's break power. The second argument marks damage that
		// arrived as a NetDamageEvent.
		AddHp(-damageEvent._ObjectBreakPower, buffEvent is NetDamageEvent);

		PlayHitSound(_damageSoundPathKey);

		// Callers can pass false to skip the beaten effect while still taking damage and hearing
		// the hit sound.
		if (effect == true)
		{
			BeatenEffect(damageEvent);
		}
	}
}
