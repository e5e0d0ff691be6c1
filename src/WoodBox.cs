/*
 * Runs a breakable wooden box on the same pattern as the other shattering props. Its sound and
 * effect holders build their key arrays once and return the cached array afterwards. Awake stores
 * the crash effect key. WoodBox registers global, idle, damaged and destroy states and starts in
 * idle. Mesh setup caches the damage sound key and finds or adds the animation controller on the
 * mesh. TakeBuff sends only damage events to TakeDamage, which lowers HP by break power, plays the
 * hit sound and optionally shows the beaten effect.
 */
using UnityEngine;

#region 사운드/이펙트
public class WoodBoxSound
{
    /// <summary>
    /// Null until the first GetSoundPaths call; afterwards every call returns this same instance.
    /// </summary>
    private static int[] _soundPaths = null;

    //------------------------------------------------------------------------
    private static void SetSounds()
    {
        if (_soundPaths != null)
        {
            return;
        }

        // The first key is the one GetDamageSoundPathKey returns and WoodBoxDamegedState plays.
        _soundPaths = new int[]
        {
            454216,
            454215
        };
    }

    //------------------------------------------------------------------------
    public static int[] GetSoundPaths()
    {
        SetSounds();

        return _soundPaths;
    }
}

public class WoodBoxEffect
{
    private static int[] _effectPaths = null;

    //------------------------------------------------------------------------
    private static void SetEffects()
    {
        if (_effectPaths != null)
        {
            return;
        }

        // The single key matches the value Awake assigns to _CrashEffectFullPathKey.
        _effectPaths = new int[]
        {
            566302
        };
    }

    //------------------------------------------------------------------------
    public static int[] GetEffectPaths()
    {
        SetEffects();

        return _effectPaths;
    }
}
#endregion

public class WoodBox : StageObjectBase, IShatteringObject
{
	/// ------------------------------------------------------------------------
	/// <summary>
	/// 박스가 없어질 때 효과.
	/// </summary>
	/// ------------------------------------------------------------------------
	public int	_CrashEffectFullPathKey { get; protected set; }

	protected override void Awake()
	{
		base.Awake();

        // Set after base.Awake, so any value assigned during base initialization is overwritten.
        _CrashEffectFullPathKey = 566302;
	}

    public override void InitStateMachine()
	{
        WoodBoxGlobalState globalState = new WoodBoxGlobalState(this);
        _StateMachine.SetGlobalState(globalState);

        WoodBoxIdleState idleState = new WoodBoxIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

        WoodBoxDamegedState woodBoxState = new WoodBoxDamegedState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, woodBoxState);

        WoodBoxDestroyState destroyState = new WoodBoxDestroyState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, destroyState);

        // The box starts in the idle state, which has no behaviour of its own.
        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    public override void InitMeshObjectComponent()
    {
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        // This is cached only when a mesh exists; otherwise the method returns before this point.
        _damageSoundPathKey = GetDamageSoundPathKey();

        _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();

        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
        }

        // An empty prefix is passed, so the damaged state can play its clip by its plain name.
        _AnimationController.Initialize(this , string.Empty, "Effects/" + "Background/clash_obj/");
    }

    public static int GetDamageSoundPathKey()
    {
        // Same as the first entry of WoodBoxSound.
        return 454216;
    }

    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        DamageEvent hitEvent = buffEvent as DamageEvent;

        // Only DamageEvent reaches TakeDamage, always with the effect requested; the method always
        // returns null.
        if (hitEvent != null)
        {
            TakeDamage(hitEvent, true);
        }

        return null;
    }

    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
        DamageEvent hitEvent = buffEvent as DamageEvent;

        if (hitEvent == null)
        {
            return;
        }

        // Break power is subtracted, so a break power of 2 takes 2 HP. The flag is true for
        // network damage events.
        AddHp(-hitEvent._ObjectBreakPower, (buffEvent is NetDamageEvent) );

        // The sound plays for every damage event, regardless of the effect flag.
        PlayHitSound(_damageSoundPathKey);

        if (effect)
        {
            // The beaten effect is shown only when effect is true.
            BeatenEffect(hitEvent);
        }
    }
}
