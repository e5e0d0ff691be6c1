/*
 * Defines a zone-blocking gate stage object that starts hidden and moves between open, hide, close
 * and destroy states. When its mesh is ready, it finds the GateObstacleBase under the mesh. It
 * also sets up an animation controller with a clip prefix and an effect folder. The states use
 * these to toggle the obstacle and play the gate's clips.
 */
using UnityEngine;

public class ZoneBlockGate : StageObjectBase
{
	public GateObstacleBase _GateObstacle { get; protected set; }

	protected override void Awake()
	{
	    base.Awake();
		_heightCorrect = 0.035f;
		_IsDetect = false;
    }

	public override void InitStateMachine()
	{
        ZoneBlockGateOpenState zoneBlockGateOpenState = new ZoneBlockGateOpenState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectOpen, zoneBlockGateOpenState);

        ZoneBlockGateHideState zoneBlockGateHideState = new ZoneBlockGateHideState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectHide, zoneBlockGateHideState);

        ZoneBlockGateCloseState zoneBlockGateCloseState = new ZoneBlockGateCloseState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectClose, zoneBlockGateCloseState);

        ZoneBlockGateDestroyState zoneBlockGateDestroyState = new ZoneBlockGateDestroyState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, zoneBlockGateDestroyState);

        // The gate starts hidden, so its mesh stays invisible until the close state shows it.
        ChangeState(Constants.ObjectState.StageObjectHide);
    }

    /// <summary>
    /// Overridden with an empty body so the base root-component setup does not run for gates.
    /// </summary>
    protected override void InitObjectRootComponent()
    {
    }

    public override void InitMeshObjectComponent()
    {
        if (null == _PartsController._MeshObject) return;
        // The open and close states call Open and Close on this without a null check, so the mesh
        // is expected to carry a GateObstacleBase child.
        _GateObstacle = _PartsController._MeshObject.GetComponentInChildren<GateObstacleBase>();
        _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();
        if (null == _AnimationController)
        {
            _AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
        }

        _AnimationController.Initialize(this, "lock_area_",
            string.Concat("Effects/", "Background/lock_area/"));
    }
}
