/*
 * A breakable prop whose global state routes buffs into TakeBuff. Only damage events reduce its
 * HP, by their break power, and each hit plays the hit sound and effect. Its states are idle,
 * damaged and destroy, and the global state picks damaged or destroy after each damage buff. The
 * animation controller is set up on the loaded mesh.
 */
using UnityEngine;


using OBTARIX;
using ClientCommon;

public class Tombstone : StageObjectBase, IShatteringObject
{
    public int      _CrashEffectFullPathKey { get; protected set; }

    protected override void Awake()
    {
        base.Awake();
        _CrashEffectFullPathKey = 567895;
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override void InitStateMachine()
    {
        TombstoneGlobalState globalState = new TombstoneGlobalState(this);
        _StateMachine.SetGlobalState(globalState);

        TombstoneIdleState idleState = new TombstoneIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

        TombstoneDamegedState damagedState = new TombstoneDamegedState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, damagedState);

        TombstoneDestroyState destroyState = new TombstoneDestroyState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, destroyState);

        // Starts in idle. The default proxy flag reports this state over the network, and the
        // switch is queued until creation completes.
        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override void InitMeshObjectComponent()
    {
        // Does nothing until the mesh has loaded.
        if (_PartsController._MeshObject == null)
            return;

        _damageSoundPathKey = GetDamageSoundPathKey();

        _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();

        // Reuses an animation controller already on the mesh, or adds one.
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();

        _AnimationController.Initialize(this, string.Empty, "Effects/" + "Background/clash_obj/");
    }

    //------------------------------------------------------------------------------------------------------------------------
    public static int GetDamageSoundPathKey()
    {
        return 454216;
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        DamageEvent damageEvent = buffEvent as DamageEvent;

        if (damageEvent != null)
            TakeDamage(damageEvent);

        // Always returns null; no Buff object is kept for this prop.
        return null;
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
        DamageEvent damageEvent = buffEvent as DamageEvent;

        if (damageEvent == null)
            return;

        // HP drops by the event's break power, and the flag passed is true only for network damage
        // events.
        AddHp(-damageEvent._ObjectBreakPower, (buffEvent is NetDamageEvent));

        PlayHitSound(_damageSoundPathKey);

        if (effect)
            BeatenEffect(damageEvent, false);
    }
}
