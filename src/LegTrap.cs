/*
 * Sets up the leg trap object and its sound list. The trap turns around if it faces exactly
 * backward, then finds or adds an animation controller on its mesh. When its object code is set,
 * it loads the buffs of its first trap skill. It then registers either the single-play or the
 * party-play state set before entering idle.
 */
using UnityEngine;
using Cs;

public class LegTrapSound
{
    /// <summary>
    /// Built on the first GetSoundPaths call and then shared by every caller, so a change to the
    /// returned array is seen by all later callers.
    /// </summary>
    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[] 
            { 
				454406
			};
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}

public class LegTrap : TrapBase
{
    public System.Collections.Generic.List<BuffEvent> _BuffEvents { get; protected set; }

    public override void InitMeshObjectComponent()
    {
        // Only an exact backward facing is turned around; any other rotation is kept as it is.
        if (transform.forward == -Vector3.forward)
        {
            transform.forward = Vector3.forward;
        }

        // The controller is looked up on the mesh object first, then on its children, and as a
        // last resort added next to the Animation component.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.GetComponentInChildren<AnimationControllerBase>();

        if (_AnimationController == null)
        {
            Animation ani = _PartsController._MeshObject.GetComponent<Animation>();

            if (ani == null)
                ani = _PartsController._MeshObject.GetComponentInChildren<Animation>();

            // Requires an Animation component on the mesh or one of its children; the new
            // controller goes on that component's GameObject.
            _AnimationController = ani.gameObject.AddComponent<AnimationControllerBase>();
        }

        _AnimationController.Initialize(this, "region001_trap01_", "Characters/Monster/00.Trap/region001_trap01/Animation/");
    }

    public override void SetObjectCode(int code)
    {
        // The base call runs first, so _ObjectCode holds the new code before the trap skill lookup
        // below.
        base.SetObjectCode(code);

        // The table maps the object code to the first trap skill code, whose buffs become the list
        // the attack states clone on each hit.
        _BuffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code"), this);
    }

    public override void InitStateMachine()
    {
        // Party play adds the ready-order state used by the Obdenia states; single play has no such
        // state.
        if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false)
        {
            // Single play registers the plain LegTrap states; the party branch below registers the
            // Obdenia variants under the same keys.
            _StateMachine.SetGlobalState(new LegTrapGlobalState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonIdle, new LegTrapIdleState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new LegTrapAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonDie, new LegTrapDisappearState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonEnd, new LegTrapEndGameState(this));

            
        }
        else
        {
            _StateMachine.SetGlobalState(new ObdeniaLegTrapGlobalState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonIdle, new ObdeniaLegTrapIdleState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new ObdeniaLegTrapAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonDie, new ObdeniaLegTrapDisappearState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonEnd, new ObdeniaLegTrapEndGameState(this));

            _StateMachine.AddState(Constants.ObjectState.CommonReadyOrder, new ObdeniaLegTrapReadyOrderState(this));
        }

        // Idle is entered only after every state of the chosen set has been registered.
        ChangeState(Constants.ObjectState.CommonIdle);
    }
}
