/*
 * Defines a breakable mushroom and static lists of its sound and effect keys. The object sets its
 * crash effect key in Awake and builds idle, damaged and destroy states. It turns DamageEvent
 * buffs into hit point loss, a hit sound and an optional beaten effect. The keys in the lists
 * match the ones the object and its states play.
 */
using UnityEngine;

public class MushroomSound
{
    private static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            // Holds the damage sound key and the destroy sound key. The array is built once and
            // shared by every caller.
            _soundPaths = new int[] { 454214, 454213 };
        }
    }

	public static int[] GetSoundPaths()
    {
        SetSounds();
	    return _soundPaths;
    }
}

public class MushroomEffect
{
    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (_effectPaths == null)
        {
            _effectPaths = new int[] { 566400 };
        }
    }

	public static int[] GetEffectPaths()
    {
        SetEffects();
	    return _effectPaths;
    }
}

public class Mushroom : StageObjectBase, IShatteringObject
{
	/// <summary>
	/// The destroy state reads this key to create the crash effect. Only this class and its
	/// subclasses can set it.
	/// </summary>
	public int _CrashEffectFullPathKey 
	{ 
		get; 
		protected set; 
	}

	protected override void Awake()
	{
		base.Awake();

		// The same key that MushroomEffect lists, assigned after base.Awake runs.
		_CrashEffectFullPathKey = 566400;
	}

	public override void InitStateMachine()
	{
		MushroomGlobalState globalState = new MushroomGlobalState(this);
		_StateMachine.SetGlobalState(globalState);

		MushroomIdleState idleState = new MushroomIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

		MushroomDamegedState damegedState = new MushroomDamegedState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, damegedState);

		MushroomDestroyState destroyState = new MushroomDestroyState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, destroyState);

		ChangeState(Constants.ObjectState.StageObjectIdle);
	}

	public override void InitMeshObjectComponent()
	{
		// When the mesh is missing, this returns before setting the sound key or the animation
		// controller.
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

		_AnimationController.Initialize(this, string.Empty, Constants.Path.Effect_PATH + "Background/clash_obj/");
	}

    public static int GetDamageSoundPathKey()
    {
		return 454214;
    }

	/// <summary>
	/// Always returns null, and any buff that is not damage is ignored.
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

		// Lowers hit points by the break power, passing true when the damage arrived as a
		// NetDamageEvent.
		AddHp(-damageEvent._ObjectBreakPower, buffEvent is NetDamageEvent);

		PlayHitSound(_damageSoundPathKey);

		if (effect == true)
		{
			// The beaten effect is skipped only when the caller passes false.
			BeatenEffect(damageEvent);
		}
	}
}
