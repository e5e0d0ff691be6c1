/*
 * Defines a stage object with an idle state, which it enters at start, and a global state whose
 * Update is empty. Its mesh setup only finds or adds a StageObjectAniController, without
 * initializing it or setting a damage sound key. TakeBuff forwards damage events to the inherited
 * TakeDamage.
 */
using UnityEngine;

public class Hammer : StageObjectBase
{
    public Hammer()
        : base()
    {
    }

    public override void InitStateMachine()
    {//초기상태 설정, 다른 상태로 변경해본다.
        HammerGlobalState global = new HammerGlobalState(this);
        _StateMachine.SetGlobalState(global);

        HammerIdleState Idle_state = new HammerIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, Idle_state);

        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    public override void InitMeshObjectComponent()
    {
        // Without a mesh object the animation controller stays unset.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
        }
    }

    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        DamageEvent damageEvent = buffEvent as DamageEvent;

        if (damageEvent != null)
        {
            // Hammer has no TakeDamage override, so StageObjectBase handles the damage; other buff
            // events are ignored and null is returned.
            TakeDamage(damageEvent, true);
        }

        return null;
    }
}

public class HammerStateBase : StageObjectStateBase
{
    /// <summary>
    /// Null if the owner is not a Hammer.
    /// </summary>
    protected Hammer _Hammer;

    public HammerStateBase(StageObjectBase owner)
        : base(owner)
    {
        _Hammer = owner as Hammer;
    }
};

public class HammerGlobalState : StageObjectGlobalStateBase
{
    public HammerGlobalState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Update()
    {
    }
};

public class HammerIdleState : HammerStateBase
{
    public HammerIdleState(StageObjectBase owner)
        : base(owner)
    {
    }
};
