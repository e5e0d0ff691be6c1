/*
 * Implements a breakable egg prop as a state machine with idle, damaged and destroy states, plus
 * lazily built static lists of the sound and effect keys it uses. TakeBuff forwards only
 * DamageEvent objects to TakeDamage, which lowers HP and plays hit feedback. The damaged state
 * plays the destroy sound and goes back to idle once the animation controller stops playing. The
 * destroy state hides the mesh, spawns effect 1303 on the owner and registers the object as dying.
 * When the longest particle start lifetime has counted down, it removes the object and deletes the
 * effect.
 */
using UnityEngine;

public class EggStateBase : StageObjectStateBase
{
    /// <summary>
    /// Null when the owner is not an Egg_Prop_Region006, because it is cast with as.
    /// </summary>
    protected Egg_Prop_Region006 _egg;

    public EggStateBase(StageObjectBase owner)
        : base(owner)
    {
        _egg = owner as Egg_Prop_Region006;
    }
};

public class EggGlobalState : StageObjectGlobalStateBase
{
    public EggGlobalState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Update()
    {
    }
};

public class EggIdleState : EggStateBase
{
    public EggIdleState(StageObjectBase owner)
        : base(owner)
    {
    }
};

public class EggDamegedState : EggStateBase
{
    public EggDamegedState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        PlayObjectSound(SoundTable._EggDestroy);
    }

    public override void Update()
    {
        // Checked every frame; as soon as the owner's animation controller reports that nothing is
        // playing, the state hands control back to idle.
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.StageObjectIdle);
            return;
        }
    }

    public override void Leave()
    {
    }
};

public class EggDestroyState : EggStateBase
{
    protected SimpleEffect _destroyEffect;
    /// <summary>
    /// Starts at zero, is raised in Enter to the longest particle start lifetime and is counted
    /// down in seconds by Update.
    /// </summary>
    protected float _lifeTime = 0f;

    public EggDestroyState(StageObjectBase owner)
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
        _owner._PartsController.SetVisible(false);

        // The effect is parented to the owner's transform and uses the no-cache asset type; its
        // key matches the one listed in Egg_Prop_Region006Effect.
        _destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(1303, Constants.AssetCacheType.AssetBundleNoCache.ToString(), _owner.transform);

        //파티클 실수명을 가져오는 코드
        ParticleSystem[] ParticleList = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
        // Keeps the maximum start lifetime, e.g. systems of 0.5 and 1.2 seconds give 1.2; with no
        // effect the array is empty, _lifeTime stays 0 and the first Update removes the object.
        for (int i = 0; i < ParticleList.Length; ++i)
        {
            if (_lifeTime < ParticleList[i].startLifetime)
                _lifeTime = ParticleList[i].startLifetime;
        }
        PlayObjectSound(SoundTable._EggCrashSound);
        // Marks the object as dying now; the matching RemoveDieObject call comes in Update when
        // the timer runs out.
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
    }

    public override void Update()
    {
        _lifeTime -= Time.deltaTime;
        if (_lifeTime <= 0f)
        {
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
            if (_destroyEffect != null)
            {
                // The effect is looked up by its GetHashCode value, and the field is cleared so
                // the deletion is not repeated.
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_destroyEffect.GetHashCode());
                _destroyEffect = null;
            }
        }
    }

    public override void Leave()
    {
    }
};

public class Egg_Prop_Region006Sound
{
    /// <summary>
    /// Built on the first GetSoundPaths call; every later call returns the same array instance.
    /// </summary>
    private static int[] _soundPaths = null;
    static void SetSounds()
    {
        if (_soundPaths != null)
        {
            return;
        }

        _soundPaths = new int[] {
			SoundTable._EggDestroy,
            SoundTable._EggCrashSound,
        };
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
public class Egg_Prop_Region006Effect
{
    private static int[] _effectPaths = null;
    static void SetEffects()
    {
        if (_effectPaths != null)
        {
            return;
        }

        _effectPaths = new int[] {
			1303,
        };
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
public class Egg_Prop_Region006 : StageObjectBase, IShatteringObject
{
    public Egg_Prop_Region006()
        : base()
    {
    }

    /// <summary>
    /// States are registered before ChangeState, so the idle key already maps to a state when it is
    /// entered.
    /// </summary>
    public override void InitStateMachine()
    {//초기상태 설정, 다른 상태로 변경해본다.
        EggGlobalState global = new EggGlobalState(this);
        _StateMachine.SetGlobalState(global);

        EggIdleState Idle_state = new EggIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, Idle_state);

        EggDamegedState Damaged_state = new EggDamegedState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, Damaged_state);

        EggDestroyState Destory_state = new EggDestroyState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, Destory_state);

        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    public override void InitMeshObjectComponent()
    {
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        // Set only when a mesh object exists, because of the early return above; TakeDamage plays
        // this key as the hit sound.
        _damageSoundPathKey = GetDamageSoundPathKey();

        _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
        }

        _AnimationController.Initialize(this, string.Empty, "Effects/" + "Background/clash_obj/");
    }

    public static int GetDamageSoundPathKey()
    {
        return SoundTable._EggDestroy;
    }

    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        DamageEvent damageEvent = buffEvent as DamageEvent;

        if (damageEvent != null)
        {
            TakeDamage(damageEvent, true);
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

        // HP drops by the event's break power; the flag passed is true only for a NetDamageEvent.
        AddHp(-damageEvent._ObjectBreakPower, buffEvent is NetDamageEvent);
        PlayHitSound(_damageSoundPathKey, 1.0f);

        if (effect)
        {
            BeatenEffect(damageEvent, false);
        }
    }
}
