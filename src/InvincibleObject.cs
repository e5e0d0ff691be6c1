/*
 * Base for props that cannot die: Awake clears _IsDieAble and sets a default crash effect key,
 * which subclasses overwrite after calling base.Awake. The state machine has global, idle and
 * damaged states and starts in idle. Damage from TakeBuff reaches TakeDamage, which lowers HP by
 * the break power and plays the hit sound. It also shows the beaten effect unless told not to.
 */
using UnityEngine;

public class InvincibleObject : StageObjectBase, IShatteringObject
{
	public int _CrashEffectFullPathKey 
	{ 
		get; 
		protected set; 
	}

	/// <summary>
	/// Left empty here; each subclass names its damage animation clip in Awake.
	/// </summary>
	public string _damagedAniClipName = string.Empty;

	protected override void Awake()
	{
		base.Awake();

		_IsDieAble = false;
		_CrashEffectFullPathKey = 201008;
	}

    public override void InitStateMachine()
    {
        InvincibleObjectGlobalState globalState = new InvincibleObjectGlobalState(this);
        _StateMachine.SetGlobalState(globalState);

        InvincibleObjectIdleState idleState = new InvincibleObjectIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

        InvincibleObjectDamegedState damegedState = new InvincibleObjectDamegedState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, damegedState);

        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    public override void InitMeshObjectComponent()
    {
        if (_PartsController._MeshObject == null)
        {
            return;
        }

		// This static call is resolved at compile time, so every subclass gets this class's key
		// even if it declares its own GetDamageSoundPathKey.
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
		return 454219;
    }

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

		// The second argument is true only when the event is a NetDamageEvent.
		AddHp(-damageEvent._ObjectBreakPower, buffEvent is NetDamageEvent);

		PlayHitSound(_damageSoundPathKey);

		if (effect == true)
		{
			BeatenEffect(damageEvent);
		}
	}
}
