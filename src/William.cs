/*
 * A village NPC with a global state and three talk-related states: Idle, WantToTalk and Talking.
 * The machine starts in Idle once all of them are registered. Mesh setup follows Baphomet's
 * pattern: return early without a mesh, create a shadow, reuse or add an AnimationControllerBase,
 * and initialize it with William's clip prefix and animation folder.
 */
using UnityEngine;

public class William : VillageNpcBase
{
    public William()
    {
    }

    public override void InitStateMachine()
    {
        WilliamGlobalState state= new WilliamGlobalState(this);
        _StateMachine.SetGlobalState(state);

        WilliamIdleState ias = new WilliamIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, ias);
   
        WilliamWantToTalkState wtta = new WilliamWantToTalkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorWantToTalk, wtta);

        WilliamTalkingState tas = new WilliamTalkingState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorTalking,tas);

        ChangeState(Constants.ObjectState.ActorIdle,true);

    }


    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        if (_PartsController._MeshObject == null)
        {
            return;
        }

        // The shadow arguments differ from Baphomet's: 1.5f and 0.02f here, against 4.5f and 0f
        // there.
        _Shadow = ShadowManager.Instance.CreateShadow(this.gameObject, 1.5f, 0.02f);
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }

        _AnimationController.Initialize(this, "william_", "Characters/" + "Npc/william/Animation/");

	}
}
