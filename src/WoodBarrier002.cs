/*
 * A destructible barrier that registers idle, damaged and destroy states and starts in idle. It
 * reuses the hit and destruction sounds from WoodBarrier_Region006Sound. Only DamageEvents count:
 * they lower HP by their object break power, play the hit sound cached at mesh setup and, if
 * requested, a hit effect. The destroy state reads the crash effect key set in Awake.
 */
using UnityEngine;

public class WoodBarrier002 : StageObjectBase, IShatteringObject
{
	public int _CrashEffectFullPathKey { get; protected set; }

	protected override void Awake()
	{
		base.Awake();

		_CrashEffectFullPathKey = 566308;
	}

	public override void InitStateMachine()
	{
		WoodBarrier002GlobalState globalState = new WoodBarrier002GlobalState(this);
		_StateMachine.SetGlobalState(globalState);

		WoodBarrier002IdleState idleState = new WoodBarrier002IdleState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

		WoodBarrier002DamegedState damegedState = new WoodBarrier002DamegedState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, damegedState);

		WoodBarrier002DestroyState destroyState = new WoodBarrier002DestroyState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, destroyState);

		ChangeState(Constants.ObjectState.StageObjectIdle);
	}

	public override void InitMeshObjectComponent()
	{
		// With no mesh object this returns before caching the sound key or creating the animation
		// controller.
		if (_PartsController._MeshObject == null)
			return;

		_damageSoundPathKey = GetDamageSoundPathKey();

		_AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();

		// A StageObjectAniController is added only when the mesh has none.
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();

		_AnimationController.Initialize(this, string.Empty, "Effects/Background/Clash_obj/");
	}

	public static int GetDamageSoundPathKey()
	{
		// Returns index 0, the hit sound, of the shared table.
		int[] sounds = WoodBarrier_Region006Sound.SetSoundPaths();

		return sounds[0];
	}

	public override Buff TakeBuff(BuffEvent buffEvent)
	{
		// Non-damage buffs are dropped, and null is always returned.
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

		// The network flag is true only for a NetDamageEvent; a break power of 3 subtracts 3 HP.
		AddHp(-damageEvent._ObjectBreakPower, buffEvent as NetDamageEvent != null);

		PlayHitSound(_damageSoundPathKey);

		// 히트 이펙트
		if (effect)
		{
			BeatenEffect(damageEvent, false);
		}
	}
}
