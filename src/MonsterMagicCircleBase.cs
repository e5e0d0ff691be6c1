/*
 * Provides shared magic circle behaviour: particle keys per action, animation names per type, a
 * single tracked idle particle, an HP bar chosen from data, damage handling and a six-state
 * machine that starts idle. _Spawn creates the HP bar, and in the daily dungeon or a test run with
 * a dungeon code it moves straight to the start state. A stage or zone clear moves the circle to
 * destroy. Barrel_Large is a breakable prop whose destroy state waits for its animation, then
 * fades it out through DisappearObject. It removes the object once its crash effect has finished.
 */
using UnityEngine;

public class MonsterMagicCircleBase : StageObjectBase, IShatteringObject
{
    /// <summary>
    /// Created at most once per object by CreateHpBar; it stays null when the data table gives an
    /// unhandled bar type, and RefreshHpBar and DestroyHpBar then do nothing.
    /// </summary>
    protected UICtnHpBarDefenseObjectBase _UIHpbar;
    /// <summary>
    /// Only one idle particle is tracked; creating another one destroys the previous one first.
    /// </summary>
    protected SimpleParticle _IdleParticle;
    /// <summary>
    /// Indexed by MagicCircle action value; bounds are checked against MagicCircle.Length, so the
    /// array must have at least that many entries.
    /// </summary>
    protected int[] _ParticlePathKey = null;
    /// <summary>
    /// Indexed by AnimationType value; Awake supplies start, idle and broken clip names.
    /// </summary>
    protected string[] _AnimaionPathKey = null;
    /// <summary>
    /// Zero unless a subclass assigns it; _Radius reports this value.
    /// </summary>
    protected float _HitRadius;

    public override float _Radius { get { return _HitRadius; } }

    public MonsterMagicCircleBase()
        : base()
    {
    }

    public static int GetDamageSoundPathKey()
    {
        return SoundTable._BarrelLargeBreakDown;
    }

    /// <summary>
    /// Returns 0 for a negative or too-large action, or when no key array exists; e.g. actionType
    /// -1 gives 0 without touching the array.
    /// </summary>
    public int GetParticleKey(int actionType)
    {
        if (actionType < 0 || actionType >= (int)MagicCircle.Length)
        {
            return 0;
        }

        if (_ParticlePathKey == null)
        {
            return 0;
        }

        return _ParticlePathKey[actionType];
    }

    /// <summary>
    /// Returns an empty string rather than null for an out-of-range type, a missing array or a null
    /// entry.
    /// </summary>
    public string GetAnimationKey(int aniType)
    {
        if (aniType < 0 || aniType >= (int)AnimationType.Length)
        {
            return string.Empty;
        }

        if (_AnimaionPathKey == null)
        {
            return string.Empty;
        }

        if (_AnimaionPathKey[aniType] == null)
        {
            return string.Empty;
        }

        return _AnimaionPathKey[aniType];
    }

    public void CreateParticle(int actionType, Transform pos)
    {
        if (actionType < 0 || actionType >= (int)MagicCircle.Length)
        {
            return;
        }

        // The idle particle goes through CreateIdleParticle so it is kept and can be destroyed
        // later; other actions spawn particles that are not tracked.
        if (actionType == (int)MagicCircle.Idle)
        {
            CreateIdleParticle(actionType, pos);
            return;
        }

        // Created on the given transform with the auto-delete cache type and _IsAliveChildCheck
        // enabled, and no reference to it is kept.
        SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(GetParticleKey(actionType), Constants.AssetCacheType.AssetBundleCacheAutoDelete.ToString(), pos);
        particle._IsAliveChildCheck = true;
    }

    public void CreateIdleParticle(int actionType, Transform pos)
    {
        if (actionType != (int)MagicCircle.Idle)
        {
            return;
        }

        // Destroying the old particle first keeps two idle particles from existing at once.
        if (_IdleParticle != null)
        {
            DestroyIdleParticle();
        }

        _IdleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(GetParticleKey(actionType), Constants.AssetCacheType.AssetBundleCacheAutoDelete.ToString(), pos);
        _IdleParticle._IsAliveChildCheck = true;
    }

    public void DestroyIdleParticle()
    {
        if (_IdleParticle == null)
        {
            return;
        }

        // Destroyed with zero delay, then cleared so later calls return early.
        _IdleParticle.RealDestroy(0f);
        _IdleParticle = null;
    }

    //새로 생기자 마자 호출됨 Awake -> Start -> Update
    protected override void Awake()
    {
        base.Awake();

        // Subclasses call this Awake first and assign their keys afterwards, so these defaults are
        // created and then replaced wherever a subclass supplies its own.
        if (_ParticlePathKey == null)
            _ParticlePathKey = new int[4];
        if (_AnimaionPathKey == null)
            _AnimaionPathKey = new string[3] { "start_001", "idle_001", "broken_001" };
    }

    /// <summary>
    /// Registers the Number variants of the six states under a plain global state and enters idle;
    /// _Spawn can move the circle on to the start state.
    /// </summary>
    public override void InitStateMachine()
    {//초기상태 설정, 다른 상태로 변경해본다.
        StageObjectGlobalStateBase global = new StageObjectGlobalStateBase(this);
        _StateMachine.SetGlobalState(global);

        MagicCircleNumberIdleState Idle_state = new MagicCircleNumberIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, Idle_state);

        MagicCircleNumberStartState Start_state = new MagicCircleNumberStartState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectStart, Start_state);

        MagicCircleNumberOpenWaitState OpenWait_state = new MagicCircleNumberOpenWaitState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectOpenWait, OpenWait_state);

        MagicCircleNumberOpenState Open_state = new MagicCircleNumberOpenState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectOpen, Open_state);

        MagicCircleNumberCloseState Close_state = new MagicCircleNumberCloseState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectClose, Close_state);

        MagicCircleNumberDestroyState Destory_state = new MagicCircleNumberDestroyState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, Destory_state);

        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    public override void InitMeshObjectComponent()
    {
        // Without a mesh object, neither the damage sound key nor the animation controller is set.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        _damageSoundPathKey = GetDamageSoundPathKey();

        _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
        }

        // Clips are looked up with the spwan_circle_ prefix under the monster_spwan_circle_002
        // animation folder.
        _AnimationController.Initialize(this, "spwan_circle_", "Background/prop/" + "monster_spwan_circle_002/Animation/");
    }

    public override void RefreshHpBar()
    {
        if (_UIHpbar != null)
        {
            _UIHpbar.Refresh();
        }
    }

    //HP 바 생성, 소멸
    public void CreateHpBar(float height, float scale)
    {
        // At most one bar is created per object.
        if (_UIHpbar != null)
        {
            return;
        }

        // The bar type comes from the hpbar_type column for this object's code. MonsterGenerating
        // and HP_BarOnly pick different bar classes, both placed at height above the object, and
        // any other value creates no bar.
        int type = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "hpbar_type");
        switch (type)
        {
            case (int)HpBarType.MonsterGenerating:
                _UIHpbar = UICtnHpBarDefenseObject.Create(this, new Vector3(0f, height, 0f), scale);
                break;
            case (int)HpBarType.HP_BarOnly:
                _UIHpbar = UICtnHpBarDefenseObjectAlliance.Create(this, new Vector3(0f, height, 0f), scale);
                break;
        }
    }

    public void DestroyHpBar()
    {
        if (_UIHpbar == null)
        {
            return;
        }

        // The container is destroyed by name through UIControlManager, then the reference is
        // cleared.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_UIHpbar._name);
        _UIHpbar = null;
    }

    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        DamageEvent damageEvent = buffEvent as DamageEvent;

        if (damageEvent != null)
        {
            // Only DamageEvent buffs are handled; the method always returns null.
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

        // HP falls by the event's break power; the flag is true only for a NetDamageEvent.
        AddHp(-damageEvent._ObjectBreakPower, buffEvent is NetDamageEvent);
        PlayHitSound(_damageSoundPathKey, 1.0f);

        if (effect)
        {
            // The beaten effect is skipped when the caller passes effect as false.
            BeatenEffect(damageEvent, false);
        }
    }

    public override void StageEventAction(Constants.StageEventState type)
    {
        //스테이지 종료, 존 종료등...
        if (type == Constants.StageEventState.StageClear || type == Constants.StageEventState.ZoneClear)
        {
            ChangeState(Constants.ObjectState.StageObjectDestroy);
        }
    }

    protected override void _Spawn()
    {
        // The HP bar is created after base._Spawn using _Height, which subclasses set before
        // calling this method.
        base._Spawn();
        CreateHpBar(_Height, _Scale);

        //같은경우는 데일리 던전일경우뿐이다.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeDailyDungeon ||
            (SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test && SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.DungeonCode >= 0))
        {
            // Goes to the start state in the daily dungeon scene, or in a test play whose daily
            // dungeon table has a dungeon code of zero or more.
            ChangeState(Constants.ObjectState.StageObjectStart);
        }


    }
}


/// <summary>
/// Break and disappear sound keys, built on first request and shared afterwards.
/// </summary>
public class Barrel_LargeSound
{
    private static int[] _soundPaths = null;
    static void SetSounds()
    {
        if (_soundPaths != null)
        {
            return;
        }

        _soundPaths = new int[] {
			SoundTable._BarrelLargeBreakDown,
            SoundTable._BarrelLargeDissapear,
        };
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
public class Barrel_LargeEffect
{
    private static int[] _effectPaths = null;
    static void SetEffects()
    {
        if (_effectPaths != null)
        {
            return;
        }

        _effectPaths = new int[] {
			201005,
        };
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
/// <summary>
/// Breakable barrel prop: damage lowers HP and shows feedback, and its destroy state fades the
/// barrel out before removing it.
/// </summary>
public class Barrel_Large : StageObjectBase, IShatteringObject
{
    public int _CrashEffectFullPathKey { get; protected set; }
    public Barrel_Large()
        : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        // Set after base.Awake; the destroy state reads it when it spawns the crash effect.
        _CrashEffectFullPathKey = 201005;
    }

    public override void InitStateMachine()
    {//초기상태 설정, 다른 상태로 변경해본다.
        Barrel_LargeGlobalState global = new Barrel_LargeGlobalState(this);
        _StateMachine.SetGlobalState(global);

        Barrel_LargeIdleState Idle_state = new Barrel_LargeIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, Idle_state);

        Barrel_LargeDamegedState Damaged_state = new Barrel_LargeDamegedState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, Damaged_state);

        Barrel_LargeDestroyState Destory_state = new Barrel_LargeDestroyState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, Destory_state);

        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    public override void InitMeshObjectComponent()
    {
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        // Assigned only when a mesh exists; TakeDamage plays this key as the hit sound.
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
        return SoundTable._BarrelLargeBreakDown;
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

        AddHp(-damageEvent._ObjectBreakPower, buffEvent is NetDamageEvent);
        PlayHitSound(_damageSoundPathKey, 1.0f);

        if (effect)
        {
            BeatenEffect(damageEvent, false);
        }
    }
}

public class Barrel_LargeStateBase : StageObjectStateBase
{
    protected Barrel_Large _barrel_Large;

    public Barrel_LargeStateBase(StageObjectBase owner)
        : base(owner)
    {
        // Null when the owner is not a Barrel_Large, because of the as cast.
        _barrel_Large = owner as Barrel_Large;
    }
};

public class Barrel_LargeGlobalState : StageObjectGlobalStateBase
{
    public Barrel_LargeGlobalState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Update()
    {
    }
};

public class Barrel_LargeIdleState : Barrel_LargeStateBase
{
    public Barrel_LargeIdleState(StageObjectBase owner)
        : base(owner)
    {
    }
};

public class Barrel_LargeDamegedState : Barrel_LargeStateBase
{
    public Barrel_LargeDamegedState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        PlayObjectSound(SoundTable._BarrelLargeBreakDown);
    }

    public override void Update()
    {
        // Each frame, once no animation is playing, the damaged state returns control to idle.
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

public class Barrel_LargeDestroyState : Barrel_LargeStateBase
{
    protected SimpleEffect _destroyEffect;
    /// <summary>
    /// Raised in Enter to the longest particle start lifetime of the crash effect and counted down
    /// in Update.
    /// </summary>
    protected float _lifeTime = 0f;
    protected DisappearObject _disappearObj = null;
    /// <summary>
    /// Makes sure the DisappearObject setup runs only once.
    /// </summary>
    private bool bDisappearBegin = false;

    public Barrel_LargeDestroyState(StageObjectBase owner)
        : base(owner)
    {
        _barrel_Large = owner as Barrel_Large;
    }

    public override void Enter()
    {
        if (_owner._PartsController != null)
        {
            ShakeSupporter.ShakeStop(_owner._PartsController._MeshObject);
        }

        _owner.Drop();

        int effect_path = _barrel_Large._CrashEffectFullPathKey;
        // Uses the auto-delete cache type and is attached to the owner's transform.
        _destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effect_path, Constants.AssetCacheType.AssetBundleCacheAutoDelete.ToString(), _owner.transform);

        //파티클 실수명을 가져오는 코드
        ParticleSystem[] ParticleList = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
        // Keeps the largest start lifetime, e.g. 0.8 and 2.0 seconds give 2.0; with no effect it
        // stays 0.
        for (int i = 0; i < ParticleList.Length; ++i)
        {
            if (_lifeTime < ParticleList[i].startLifetime)
                _lifeTime = ParticleList[i].startLifetime;
        }

        // Update waits for this animation to finish before starting the fade.
        _owner._AnimationController.Play("drum_damage_001", WrapMode.Once);
        PlayObjectSound(SoundTable._BarrelLargeDissapear);
        // Registers the object as dying; Update later calls RemoveDieObject with the same code.
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
    }

    public override void Update()
    {
        // The countdown runs from the first frame, even while the animation plays.
        _lifeTime -= Time.deltaTime;
        if (_owner._AnimationController._IsPlaying)
        {
            return;
        }
        if (bDisappearBegin == false)
        {
            // Reuses an existing DisappearObject or adds one.
            _disappearObj = _owner.gameObject.GetComponent<DisappearObject>();
            if (_disappearObj == null)
            {
                _disappearObj = _owner.gameObject.AddComponent<DisappearObject>();
            }
            _disappearObj.SetDestroy(false);
            // Configured once with SetDestroy(false) and Init(1f); the object itself is destroyed
            // further down by this state.
            _disappearObj.Init(1f);
            bDisappearBegin = true;
        }

        // Waits until the fade reports that it is complete.
        if (_disappearObj != null && _disappearObj._IsComplete == false)
        {
            return;
        }


        // With no effect, the object is removed as soon as the fade completes. Otherwise removal
        // waits until the effect's particles are no longer alive or the lifetime has run out. E.g.
        // with a 2.0 second lifetime and particles still alive, removal comes 2.0 seconds after
        // Enter at the latest, and never before the fade completes.
        if (_destroyEffect == null)
        {
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
        }
        else if (_destroyEffect._ParticleController.IsAlive == false || _lifeTime <= 0f)
        {
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
        }
    }

    public override void Leave()
    {
    }
};
