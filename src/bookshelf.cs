/*
 * A destructible bookshelf that registers idle, damaged and destroy states and starts in idle.
 * Damage enters through TakeBuff or TakeDamage, and only DamageEvents count. Each one lowers HP by
 * its object break power, plays the hit sound cached during mesh setup and, if requested, a hit
 * effect. The crash effect key assigned in Awake is read by the destroy state, and subclasses can
 * replace it. Static sound and effect tables are built on first access and shared.
 */
using UnityEngine;

public class BookshelfSound
{
	/// <summary>
	/// 0 : 피격음
	/// 1 : 파괴음
	/// </summary>
	private static int[] _soundPaths = null;

	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			// Index 0 is the hit sound and index 1 the destruction sound; the array is created
			// once and reused.
			_soundPaths = new int[]
			{
				454216,
				454215,
			};
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();

		return _soundPaths;
	}
}

public class BookshelfEffect
{
	/// <summary>
	/// 0 : 기본 파티클
	/// </summary>
	private static int[] _effectPaths = null;

	private static void SetEffects()
	{
		if (_effectPaths == null)
		{
			_effectPaths = new int[]
			{
				567892,
			};
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();

		return _effectPaths;
	}
}

public class Bookshelf : StageObjectBase, IShatteringObject
{
	public int _CrashEffectFullPathKey { get; protected set; }

	protected override void Awake()
	{
		base.Awake();

		_CrashEffectFullPathKey = 567892;
	}

	public override void InitStateMachine()
	{
		BookshelfGlobalState globalState = new BookshelfGlobalState(this);
		_StateMachine.SetGlobalState(globalState);

		BookshelfIdleState idleState = new BookshelfIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

		BookshelfDamegedState damegedState = new BookshelfDamegedState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, damegedState);

		BookshelfDestroyState destroyState = new BookshelfDestroyState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, destroyState);

		// Idle is entered only after all states are registered.
		ChangeState(Constants.ObjectState.StageObjectIdle);
	}

	public override void InitMeshObjectComponent()
	{
		// With no mesh object this returns before caching the sound key or setting up animation.
		if (_PartsController._MeshObject == null)
			return;

		_damageSoundPathKey = GetDamageSoundPathKey();

		_AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();

		// A controller already on the mesh is reused; one is added only when absent.
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();

		_AnimationController.Initialize(this, string.Empty, "Effects/Background/clash_obj/");
	}

	public static int GetDamageSoundPathKey()
	{
		int[] sounds = BookshelfSound.GetSoundPaths();

		return sounds[0];
	}

	public override Buff TakeBuff(BuffEvent buffEvent)
	{
		// Non-damage buffs are ignored, and null is returned in every case.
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

		// The network flag is true only for a NetDamageEvent; a break power of 4 subtracts 4 HP.
		AddHp(-damageEvent._ObjectBreakPower, buffEvent as NetDamageEvent != null);

		PlayHitSound(_damageSoundPathKey);

		// 히트 이펙트
		if (effect)
		{
			BeatenEffect(damageEvent, false);
		}
	}
}
