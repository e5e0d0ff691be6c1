/*
 * A destructible stage object that registers idle, damaged and destroy states and starts in idle.
 * Damage arrives through TakeBuff or TakeDamage and lowers HP by the event's object break power.
 * It then plays the hit sound cached during mesh setup and, if requested, a hit effect. The crash
 * effect key and destroy animation name are public so the destroy state can read them, and
 * subclasses replace them in Awake. Static sound and effect tables are built on first access and
 * shared by all callers.
 */
using UnityEngine;

public class CartSound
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
			// once and the same instance is returned afterwards.
			_soundPaths = new int[]
			{
				454219,
				454218,
			};
		}
	}

	public static int[] SetSoundPaths()
	{
		SetSounds();

		return _soundPaths;
	}
}

public class CartEffect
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
				201003,
				};
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();

		return _effectPaths;
	}
}

public class Cart : StageObjectBase, IShatteringObject
{
	public int _CrashEffectFullPathKey { get; protected set; }

	public string _animationName = "cart01_damage_001";

	protected override void Awake()
	{
		base.Awake();

		_CrashEffectFullPathKey = 201003;
	}

	public override void InitStateMachine()
	{
		CartGlobalState globalState = new CartGlobalState(this);
		_StateMachine.SetGlobalState(globalState);

		CartIdleState idleState = new CartIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

		CartDamegedState damegedState = new CartDamegedState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, damegedState);

		CartDestroyState destroyState = new CartDestroyState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, destroyState);

		// Idle is entered last, once every state has been registered.
		ChangeState(Constants.ObjectState.StageObjectIdle);
	}

	public override void InitMeshObjectComponent()
	{
		// Without a mesh object this returns early, leaving the damage sound key and the animation
		// controller unset.
		if (_PartsController._MeshObject == null)
			return;

		_damageSoundPathKey = GetDamageSoundPathKey();

		_AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();

		// An existing controller on the mesh is reused and one is added only when absent, so
		// repeated setup does not stack components.
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();

		_AnimationController.Initialize(this, string.Empty, "Effects/Background/clash_obj/");
	}

	public static int GetDamageSoundPathKey()
	{
		int[] sounds = CartSound.SetSoundPaths();

		return sounds[0];
	}

	//------------------------------------------------
	//	Take Buff & Damage
	//------------------------------------------------
	public override Buff TakeBuff(BuffEvent buffEvent)
	{
		// Buffs that are not a DamageEvent are ignored, and null is returned in every case.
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

		// The second argument is true only for a NetDamageEvent; a break power of 5 subtracts 5
		// HP.
		AddHp(-damageEvent._ObjectBreakPower, buffEvent as NetDamageEvent != null);

		PlayHitSound(_damageSoundPathKey);

		// 히트 이펙트
		if (effect)
		{
			BeatenEffect(damageEvent, false);
		}
	}
}
