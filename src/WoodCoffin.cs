/*
 * Defines a breakable coffin stage object. Awake sets its crash effect key. InitStateMachine
 * registers a global state plus idle, damaged and destroy states, then enters idle.
 * InitMeshObjectComponent attaches an animation controller to the mesh. Incoming buffs are
 * filtered down to damage events, which lower HP by their object break power, play the hit sound
 * and optionally show the beaten effect.
 */
using UnityEngine;

public class WoodCoffin : StageObjectBase, IShatteringObject
{
    public int _CrashEffectFullPathKey { get; protected set; }

    protected override void Awake()
    {
        base.Awake();
        // WoodCoffinDestroyState reads this key when it spawns the crash effect; WoodCoffinEffect
        // lists the same key.
        _CrashEffectFullPathKey = 566300;
    }

    public override void InitStateMachine()
    {
        WoodCoffinGlobalState woodCoffinGlobalState = new WoodCoffinGlobalState(this);
        _StateMachine.SetGlobalState(woodCoffinGlobalState);

        WoodCoffinIdleState woodCoffinIdleState = new WoodCoffinIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, woodCoffinIdleState);

        WoodCoffinDamegedState woodCoffinDamegedState = new WoodCoffinDamegedState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, woodCoffinDamegedState);

        WoodCoffinDestroyState woodCoffinDestroyState = new WoodCoffinDestroyState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, woodCoffinDestroyState);

        // Every state is registered before this call, since it switches to a state by its key.
        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    public override void InitMeshObjectComponent()
    {
        // Without a mesh no animation controller is set up, and the damaged state plays its clip
        // through that controller.
        if (null == _PartsController._MeshObject) return;

        _damageSoundPathKey = GetDamageSoundPathKey();
        _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();
        // Reuses a controller already on the mesh and adds one only when none exists, so repeated
        // calls do not stack components.
        if (null == _AnimationController)
        {
            _AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
        }

        _AnimationController.Initialize(this, string.Empty,
            string.Concat("Effects/", "Background/clash_obj/"));
    }
    #region animation

    /// <summary>
    /// Static so the damaged state can play the same sound without an instance; the key is also the
    /// first entry in WoodCoffinSound.
    /// </summary>
    public static int GetDamageSoundPathKey() { return 454216; }


    /// <summary>
    /// Only damage events have any effect; other buffs are ignored, and the method never returns a
    /// Buff.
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
        if (damageEvent == null) return;

        // The flag is true when the damage arrived as a NetDamageEvent; for example, a break power
        // of 3 subtracts 3 HP.
        AddHp(-damageEvent._ObjectBreakPower, buffEvent is NetDamageEvent);

        PlayHitSound(_damageSoundPathKey);

        if (effect)
        {
            BeatenEffect(damageEvent);
        }
    }

    #endregion
}
